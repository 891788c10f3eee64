/*
 * Keeps a list of puzzles, each an atlas and nine piece flags, and shows one of them through the
 * piece sprites. Start takes whatever PlayerData.loadPuzzleData leaves in the list and subscribes
 * to game-state changes. Egg rewards call addRandomPuzzlePiece, which fills a random gap in the
 * first unfinished puzzle. sellPuzzle empties the displayed puzzle for coins if it is complete.
 * Each change is saved and then redrawn by refreshUI, and hasPiece and setPiece map piece indexes
 * 0 to 8 onto the named flags.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The puzzle collection: one nine-piece picture per atlas. Eggs give pieces of the first
/// unfinished puzzle; a finished puzzle can be sold for coins, which empties it again.
/// </summary>
public class PuzzleController : MonoBehaviour {
    public GameController gameController;
    public List<PuzzleData> puzzles;
    public List<UIAtlas> puzzleAtlases;
    // In save order: BL, BM, BR, ML, MM, MR, TL, TM, TR.
    public List<UISprite> pieceSprites;
    /// <summary>
    /// Coins added per sale; the inspector value replaces this default.
    /// </summary>
    public int sellPrice = 500;

    private int _displayedPuzzleIndex = 0;

    public int DisplayedPuzzleIndex {
        get { return _displayedPuzzleIndex; }
        set {
            // With 4 puzzles, setting 7 gives 3 and setting -1 gives 0, so refreshUI can index the
            // list.
            _displayedPuzzleIndex = Mathf.Clamp(value, 0, puzzles.Count - 1);
            refreshUI();
        }
    }

    void Start () {
        PlayerData.loadPuzzleData(this);
        // A list that is still empty after the load becomes one puzzle per atlas, in atlas order,
        // with no pieces.
        if (puzzles == null || puzzles.Count == 0) {
            puzzles = new List<PuzzleData>();
            foreach (UIAtlas atlas in puzzleAtlases) {
                PuzzleData data = new PuzzleData();
                data.puzzleAtlas = atlas;
                puzzles.Add(data);
            }
        }

        // Removed in OnDestroy, so the static event does not keep calling a destroyed controller.
        GameController.GameStateChanged += gameStateChange;
        refreshUI();
    }

    void OnDestroy () {
        GameController.GameStateChanged -= gameStateChange;
    }

    public void OnApplicationQuit () {
        PlayerData.savePuzzleData(this);
    }

    public void gameStateChange () {
        refreshUI();
    }

    public void addRandomPuzzlePiece () {
        // Find returns the first unfinished puzzle in list order, so puzzles fill one at a time,
        // front to back.
        PuzzleData puzzle = puzzles.Find(delegate(PuzzleData current) { return !isComplete(current); });
        // With every puzzle finished the egg gives nothing until one is sold.
        if (puzzle == null) {
            return;
        }

        // The puzzle is unfinished here, so missing holds between 1 and 9 indexes and the pick
        // below cannot be empty.
        List<int> missing = new List<int>();
        for (int i = 0; i < 9; i++) {
            if (!hasPiece(puzzle, i)) {
                missing.Add(i);
            }
        }
        // Random.Range with ints excludes its maximum: with pieces 0 and 4 missing it gives 0 or
        // 1, which becomes piece 0 or piece 4.
        setPiece(puzzle, missing[Random.Range(0, missing.Count)], true);

        gameController.gameNotifications.addNotification(GameNotificationController.notificationType.collect_egg);
        PlayerData.savePuzzleData(this);
        refreshUI();
    }

    public void sellPuzzle () {
        // Acts on the puzzle on screen, not on the first complete one.
        PuzzleData puzzle = puzzles[_displayedPuzzleIndex];
        if (!isComplete(puzzle)) {
            return;
        }

        // Once emptied, the puzzle counts as unfinished again, and a puzzle earlier in the list
        // takes the next eggs before later ones.
        for (int i = 0; i < 9; i++) {
            setPiece(puzzle, i, false);
        }
        gameController.coinsAvailable += sellPrice;

        FlurryController.LogEvent("Puzzle - Sold", "puzzle", puzzle.puzzleAtlas.name);

        PlayerData.savePuzzleData(this);
        refreshUI();
    }

    private void refreshUI () {
        PuzzleData puzzle = puzzles[_displayedPuzzleIndex];
        // Runs over the sprite count rather than 9; hasPiece gives false past index 8, so any
        // extra sprite is hidden.
        for (int i = 0; i < pieceSprites.Count; i++) {
            pieceSprites[i].atlas = puzzle.puzzleAtlas;
            pieceSprites[i].enabled = hasPiece(puzzle, i);
        }
    }

    private bool isComplete (PuzzleData puzzle) {
        for (int i = 0; i < 9; i++) {
            if (!hasPiece(puzzle, i)) {
                return false;
            }
        }
        return true;
    }

    private bool hasPiece (PuzzleData puzzle, int index) {
        switch (index) {
            case 0: return puzzle.hasBL;
            case 1: return puzzle.hasBM;
            case 2: return puzzle.hasBR;
            case 3: return puzzle.hasML;
            case 4: return puzzle.hasMM;
            case 5: return puzzle.hasMR;
            case 6: return puzzle.hasTL;
            case 7: return puzzle.hasTM;
            case 8: return puzzle.hasTR;
        }
        // Any index outside 0 to 8 reads as not held.
        return false;
    }

    private void setPiece (PuzzleData puzzle, int index, bool has) {
        switch (index) {
            case 0: puzzle.hasBL = has; break;
            case 1: puzzle.hasBM = has; break;
            case 2: puzzle.hasBR = has; break;
            case 3: puzzle.hasML = has; break;
            case 4: puzzle.hasMM = has; break;
            case 5: puzzle.hasMR = has; break;
            case 6: puzzle.hasTL = has; break;
            case 7: puzzle.hasTM = has; break;
            case 8: puzzle.hasTR = has; break;
        }
    }
}

/// <summary>
/// One puzzle and the pieces held; PlayerData saves it as the atlas name and nine flags.
/// </summary>
[System.Serializable]
public class PuzzleData {
    public UIAtlas puzzleAtlas;
    public bool hasBL, hasBM, hasBR, hasML, hasMM, hasMR, hasTL, hasTM, hasTR;
}
