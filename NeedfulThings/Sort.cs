/*
 * Sorts integer arrays in ascending order with a bubble sort that moves indices instead of values.
 * SortedListIndex returns the permutation, and SortedList applies it to build a sorted copy,
 * leaving the input array unchanged.
 */
namespace NeedfulThings
{
    /// <summary>
    /// Sorting of value lists.
    /// </summary>
    public static class Sort
    {
        public static class BubbleSort
        {
            /// <summary>
            /// The values in ascending order.
            /// </summary>
            public static int[] SortedList(int[] param_Values)
            {
                // The clone only supplies an array of the right length; every slot is overwritten
                // below.
                int[] l_Values = (int[])param_Values.Clone();
                int[] l_Index = SortedListIndex(param_Values);
                for (int i = 0; i < l_Index.Length; i++)
                    l_Values[i] = param_Values[l_Index[i]];
                return l_Values;
            }

            /// <summary>
            /// The indices that put the values in ascending order.
            /// </summary>
            public static int[] SortedListIndex(int[] param_Values)
            {
                int[] l_Index = new int[param_Values.Length];
                for (int i = 0; i < l_Index.Length; i++)
                    l_Index[i] = i;
                // Each pass moves the largest remaining value to position l_Pass; the strict ">"
                // keeps equal values in input order. Example [3,1,2]: indices [0,1,2] become
                // [1,2,0], giving 1,2,3. An empty array skips the loop.
                for (int l_Pass = l_Index.Length - 1; l_Pass > 0; l_Pass--)
                {
                    for (int i = 0; i < l_Pass; i++)
                    {
                        if (param_Values[l_Index[i]] > param_Values[l_Index[i + 1]])
                        {
                            int l_Temp = l_Index[i];
                            l_Index[i] = l_Index[i + 1];
                            l_Index[i + 1] = l_Temp;
                        }
                    }
                }
                return l_Index;
            }
        }
    }
}
