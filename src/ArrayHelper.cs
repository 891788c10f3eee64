/*
 * Array utilities: AreEqual compares two arrays by their elements' text, ReDimPreserve resizes
 * while keeping the leading elements, and RemoveElement shifts later elements left and then
 * shrinks the array through ReDimPreserve.
 */
using System;
using System.Linq;
using UnityEngine;

public static class ArrayHelper {

    public static bool AreEqual(object[] A, object[] B) {
        if (A.Length != B.Length)
            return false;
        for (int i = 0; i < A.Length; i++)
        {
            // Comparing ToString results makes 1 and "1" count as equal, and a null element
            // throws.
            if(A[i].ToString() != B[i].ToString())
                return false;
        }
        return true;
    }

    public static System.Array ReDimPreserve(System.Array inputArray, int newSize){
     //The declared size of the input array
     int oldSize = inputArray.Length;

     System.Array newArray = (System.Array)Activator.CreateInstance(inputArray.GetType(), new object[] { newSize });
     System.Array.Copy(inputArray, newArray, Math.Min(oldSize, newSize));
     
     return (newArray);
    }

    public static System.Array RemoveElement(System.Array inputArray, int elementIndex) {
     int upper = inputArray.GetUpperBound(0);

     // For example, removing index 1 from [a,b,c,d] first makes the input array [a,c,d,d], and the
     // resize to upper (3) then returns [a,c,d].
     for (int i = elementIndex; i < upper; i++) {
      inputArray.SetValue(inputArray.GetValue(i + 1), i);
     }
     inputArray = ArrayHelper.ReDimPreserve(inputArray, upper);

     return (inputArray);
    }

 }
