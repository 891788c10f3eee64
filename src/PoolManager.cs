/*
 * Keeps per-type lists of reusable drop items, hands them out and takes them back. Awake stores
 * one instance in a static field that GetInstance returns to other code. getPoolObj removes the
 * first pooled item of the requested DropType or, for most types, instantiates a fresh copy of the
 * matching prefab when that list is empty. putBackCoinToPool deactivates and resets an item, parks
 * it under t_objPlace and files it in the list chosen by its own dropType. The inspector context
 * command getRef fills the lists from t_objPlace's children by object name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Pools keyed by DropType; getPoolObj takes from index 0 and putBackCoinToPool appends, so
    /// reuse is first-in-first-out. The three plush lists have no prefab fallback, so once empty
    /// they only refill through items handed back.
    /// </summary>
    public List<DropPoolProfile> list_hexagonCoin1;
    public List<DropPoolProfile> list_polygonCoin1;
    public List<DropPoolProfile> list_coin2;
    public List<DropPoolProfile> list_coin3;
    public List<DropPoolProfile> list_coinGiant;
    public List<DropPoolProfile> list_Function_Extend;
    public List<DropPoolProfile> list_Function_Giant;
    public List<DropPoolProfile> list_Function_Shower;
    public List<DropPoolProfile> list_Function_Speed;
    public List<DropPoolProfile> list_Function_Wall;
    public List<DropPoolProfile> list_XP_15;
    public List<DropPoolProfile> list_XP_30;
    public List<DropPoolProfile> list_XP_50;
    public List<DropPoolProfile> list_Box;
    public List<DropPoolProfile> list_Plush_Odie;
    public List<DropPoolProfile> list_Plush_Arlene;
    public List<DropPoolProfile> list_Plush_Orson;
    public List<DropPoolProfile> list_Egg;

    /// <summary>
    /// Prefabs cloned when the matching pool list is empty; each must carry a DropPoolProfile,
    /// since getPoolObj returns the component fetched from the clone.
    /// </summary>
    public GameObject go_hexagonCoin1;
    public GameObject go_polygonCoin1;
    public GameObject go_coin2;
    public GameObject go_coin3;
    public GameObject go_coinGiant;
    public GameObject go_extend;
    public GameObject go_giant;
    public GameObject go_shower;
    public GameObject go_speed;
    public GameObject go_wall;
    public GameObject go_xp15;
    public GameObject go_xp30;
    public GameObject go_xp50;
    public GameObject go_box;
    public GameObject go_egg;

    /// <summary>
    /// Parent that returned items are placed under at local position zero, and the root whose
    /// children getRef scans to fill the lists.
    /// </summary>
    public Transform t_objPlace;

    /// <summary>
    /// Set only by the Awake that survives the duplicate check; it stays null until then, so
    /// GetInstance called before that Awake returns null.
    /// </summary>
    static PoolManager _Instance;

    /// <summary>
    /// Exact object names getRef matches against; "item_coin_1" feeds the hexagon list and
    /// "item_capsule" feeds the egg list, and no name maps to the polygon coin or plush lists.
    /// </summary>
    string prefabName_coin1 = "item_coin_1";
    string prefabName_coin2 = "item_coin_2";
    string prefabName_coin3 = "item_coin_3";
    string prefabName_coinGiant = "item_coin_giant";
    string prefabName_extend = "item_function_extend";
    string prefabName_giant = "item_function_giant";
    string prefabName_shower = "item_function_shower";
    string prefabName_speed = "item_function_speed";
    string prefabName_wall = "item_function_wall";
    string prefabName_xp15 = "item_xp_15";
    string prefabName_xp30 = "item_xp_30";
    string prefabName_xp50 = "item_xp_50";
    string prefabName_box = "item_box";
    string prefabName_capsule = "item_capsule";

    /// <summary>
    /// Any PoolManager that runs Awake while another exists in the scene removes only this
    /// component with DestroyImmediate, logs a warning and returns before setting _Instance, so the
    /// other instance's Awake can still register.
    /// </summary>
    void Awake()
    {
        if (FindObjectsOfType(typeof(PoolManager)).Length > 1)
        {
            DestroyImmediate(this);
            Debug.LogWarning("More than 1 PoolManager");

            return;
        }

        _Instance = this;
        init();
    }

    /// <summary>
    /// Static accessor other scripts use instead of a scene reference; it returns whatever Awake
    /// last stored.
    /// </summary>
    public static PoolManager GetInstance()
    {
        return _Instance;
    }

    void init()
    {
    }

    /// <summary>
    /// Returns an item for the requested type, taking it out of its list so the same object is not
    /// handed out twice; the caller owns it until it is passed to putBackCoinToPool. It returns
    /// null for a type with no case here.
    /// </summary>
    public DropPoolProfile getPoolObj(DropType type)
    {
        DropPoolProfile ddp = null;

        switch (type)
        {
            // Arlene, Odie and Orson only draw from their lists; when the list is empty ddp stays
            // null and the caller receives null.
            case DropType.Arlene:
                if(list_Plush_Arlene.Count > 0)
                {
                    ddp = list_Plush_Arlene[0];
                    // RemoveAt(0) shifts every remaining entry down, so each take costs time
                    // proportional to the list length.
                    list_Plush_Arlene.RemoveAt(0);
                }
                break;

            case DropType.Box:
                if(list_Box.Count > 0)
                {
                    ddp = list_Box[0];
                    list_Box.RemoveAt(0);
                }
                else
                {
                    // A new clone is not added to any list and keeps the scene root as parent
                    // until it is returned through putBackCoinToPool.
                    ddp = (Instantiate(go_box) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Coin2:
                if(list_coin2.Count > 0)
                {
                    ddp = list_coin2[0];
                    list_coin2.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_coin2) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Coin3:
                if(list_coin3.Count > 0)
                {
                    ddp = list_coin3[0];
                    list_coin3.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_coin3) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.CoinGiant:
                if(list_coinGiant.Count > 0)
                {
                    ddp = list_coinGiant[0];
                    list_coinGiant.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_coinGiant) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Egg:
                if (list_Egg.Count > 0)
                {
                    ddp = list_Egg[0];
                    list_Egg.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_egg) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Extend:
                if(list_Function_Extend.Count > 0)
                {
                    ddp = list_Function_Extend[0];
                    list_Function_Extend.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_extend) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Giant:
                if(list_Function_Giant.Count > 0)
                {
                    ddp = list_Function_Giant[0];
                    list_Function_Giant.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_giant) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            // The hexagon and polygon first-tier coins are separate types with their own lists and
            // prefabs.
            case DropType.HexagonCoin1:
                if (list_hexagonCoin1.Count > 0)
                {
                    ddp = list_hexagonCoin1[0];
                    list_hexagonCoin1.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_hexagonCoin1) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Odie:
                if(list_Plush_Odie.Count > 0)
                {
                    ddp = list_Plush_Odie[0];
                    list_Plush_Odie.RemoveAt(0);
                }
                break;

            case DropType.Orson:
                if(list_Plush_Orson.Count > 0)
                {
                    ddp = list_Plush_Orson[0];
                    list_Plush_Orson.RemoveAt(0);
                }
                break;

            case DropType.PolygonCoin1:
                if (list_polygonCoin1.Count > 0)
                {
                    ddp = list_polygonCoin1[0];
                    list_polygonCoin1.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_polygonCoin1) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Shower:
                if(list_Function_Shower.Count > 0)
                {
                    ddp = list_Function_Shower[0];
                    list_Function_Shower.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_shower) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Speed:
                if(list_Function_Speed.Count > 0)
                {
                    ddp = list_Function_Speed[0];
                    list_Function_Speed.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_speed) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.Wall:
                if (list_Function_Wall.Count > 0)
                {
                    ddp = list_Function_Wall[0];
                    list_Function_Wall.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_wall) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.XP15:
                if(list_XP_15.Count > 0)
                {
                    ddp = list_XP_15[0];
                    list_XP_15.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_xp15) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;

            case DropType.XP30:
                if(list_XP_30.Count > 0)
                {
                    ddp = list_XP_30[0];
                    list_XP_30.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_xp30) as GameObject).GetComponent<DropPoolProfile>();
                }

                break;

            case DropType.XP50:
                if(list_XP_50.Count > 0)
                {
                    ddp = list_XP_50[0];
                    list_XP_50.RemoveAt(0);
                }
                else
                {
                    ddp = (Instantiate(go_xp50) as GameObject).GetComponent<DropPoolProfile>();
                }
                break;
        }

        // Either a pooled item, a fresh clone, or null for an empty plush list or an unhandled
        // type.
        return ddp;
    }

    /// <summary>
    /// Expects a non-null item; it is dereferenced at once, and an item of a type with no case is
    /// reset and reparented but added to no list.
    /// </summary>
    public void putBackCoinToPool(DropPoolProfile ddp)
    {
        // Steps run in this order so the item is hidden and parked at t_objPlace's origin before
        // resetDropType restores its pose and it becomes available again.
        ddp.activeDropType(false);
        ddp.gameObject.transform.parent = t_objPlace;
        ddp.gameObject.transform.localPosition = Vector3.zero;
        ddp.resetDropType();

        // The object's own dropType decides which list receives it; resetDropType only resets its
        // pose.
        switch (ddp.dropType)
        {
            case DropType.Arlene:
                // The Contains check keeps a twice-returned item from appearing twice in a list
                // and later being handed out to two callers; it scans the whole list each time.
                if(!list_Plush_Arlene.Contains(ddp))
                {
                    list_Plush_Arlene.Add(ddp);
                }

                break;

            case DropType.Box:
                if(!list_Box.Contains(ddp))
                {
                    list_Box.Add(ddp);
                }

                break;

            case DropType.Coin2:
                if (!list_coin2.Contains(ddp))
                {
                    list_coin2.Add(ddp);
                }

                break;

            case DropType.Coin3:
                if(!list_coin3.Contains(ddp))
                {
                    list_coin3.Add(ddp);
                }

                break;

            case DropType.CoinGiant:
                if(!list_coinGiant.Contains(ddp))
                {
                    list_coinGiant.Add(ddp);
                }

                break;

            case DropType.Egg:
                if (!list_Egg.Contains(ddp))
                {
                    list_Egg.Add(ddp);
                }

                break;

            case DropType.Extend:
                if(!list_Function_Extend.Contains(ddp))
                {
                    list_Function_Extend.Add(ddp);
                }

                break;

            case DropType.Giant:
                if(!list_Function_Giant.Contains(ddp))
                {
                    list_Function_Giant.Add(ddp);
                }

                break;

            case DropType.HexagonCoin1:
                if (!list_hexagonCoin1.Contains(ddp))
                {
                    list_hexagonCoin1.Add(ddp);
                }

                break;

            case DropType.Odie:
                if(!list_Plush_Odie.Contains(ddp))
                {
                    list_Plush_Odie.Add(ddp);
                }

                break;

            case DropType.Orson:
                if(!list_Plush_Orson.Contains(ddp))
                {
                    list_Plush_Orson.Add(ddp);
                }

                break;

            case DropType.PolygonCoin1:
                if (!list_polygonCoin1.Contains(ddp))
                {
                    list_polygonCoin1.Add(ddp);
                }

                break;

            case DropType.Shower:
                if(!list_Function_Shower.Contains(ddp))
                {
                    list_Function_Shower.Add(ddp);
                }

                break;

            case DropType.Speed:
                if(!list_Function_Speed.Contains(ddp))
                {
                    list_Function_Speed.Add(ddp);
                }

                break;

            case DropType.Wall:
                if (!list_Function_Wall.Contains(ddp))
                {
                    list_Function_Wall.Add(ddp);
                }

                break;

            case DropType.XP15:
                if(!list_XP_15.Contains(ddp))
                {
                    list_XP_15.Add(ddp);
                }

                break;

            case DropType.XP30:
                if(!list_XP_30.Contains(ddp))
                {
                    list_XP_30.Add(ddp);
                }

                break;

            case DropType.XP50:
                if(!list_XP_50.Contains(ddp))
                {
                    list_XP_50.Add(ddp);
                }

                break;

        }
    }

    /// <summary>
    /// Runs from the component's context menu in the inspector, letting the lists be filled in edit
    /// mode and saved with the scene.
    /// </summary>
    [ContextMenu("Get ref")]
    void getRef()
    {
        // Without includeInactive this finds only components on active objects, and it includes
        // one on t_objPlace itself if present.
        DropPoolProfile[] allChildItems = t_objPlace.gameObject.GetComponentsInChildren<DropPoolProfile>();

        for(int i = 0; i < allChildItems.Length; i++)
        {
            // Names must match exactly; a child whose name matches none of the strings is skipped,
            // and nothing is checked against existing entries, so running the command again
            // appends every match a second time.
            if(allChildItems[i].name == prefabName_coin1)
            {
                list_hexagonCoin1.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_coin2)
            {
                list_coin2.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_coin3)
            {
                list_coin3.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_coinGiant)
            {
                list_coinGiant.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_extend)
            {
                list_Function_Extend.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_giant)
            {
                list_Function_Giant.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_shower)
            {
                list_Function_Shower.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_speed)
            {
                list_Function_Speed.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_wall)
            {
                list_Function_Wall.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_box)
            {
                list_Box.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_capsule)
            {
                // The "item_capsule" name fills list_Egg, which getPoolObj serves for
                // DropType.Egg.
                list_Egg.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_xp15)
            {
                list_XP_15.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_xp30)
            {
                list_XP_30.Add(allChildItems[i]);
            }
            else if (allChildItems[i].name == prefabName_xp50)
            {
                // The branch chain stops at the first matching name, so each child lands in at
                // most one list.
                list_XP_50.Add(allChildItems[i]);
            }
        }
    }

}
