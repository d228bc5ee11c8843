/*
 * Loads the puzzle text resource once in Awake as newline-separated records; readGuan then splits
 * one record on semicolons, keeping fields 1 and 2 in the static word and linec.
 */
using System;
using UnityEngine;

public class ReadPuzzle:MonoBehaviour
{
    static string[] levelword;
    public static string word;
    public static string linec;

   void Awake()
    {
        TextAsset btxt = Resources.Load("puzzle") as TextAsset;
        levelword = btxt.text.Split('\n');
    }
    //拿字母组成和首字母
    public static void readGuan(int guan)
    {
        string []linearray= levelword[guan].Split(new char[]{';'});
        word = linearray[1];
        linec = linearray[2];
    }
   
}
