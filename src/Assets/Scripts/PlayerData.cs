/*
 * Serializable save record holding one star count per level, where 0 means not completed.
 * CheckUpdate grows the array to a larger level count, copying existing values and zero-filling
 * new entries; it never shrinks the array.
 */
using System;

[Serializable]
public class PlayerData
{
    public int[] levelsCompleted;

    public PlayerData(int numberOfLevels)
    {
        levelsCompleted = new int[numberOfLevels];
    }

    public void CheckUpdate(int numberOfLevels)
    {
        if(levelsCompleted.Length < numberOfLevels)
        {
            int[] newArray = new int[numberOfLevels];
            for (int i = 0; i < levelsCompleted.Length; i++)
            {
                newArray[i] = levelsCompleted[i];
            }

            levelsCompleted  = newArray;
        }
    }


}
