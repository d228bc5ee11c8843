/*
 * Plain data for level selection: packs hold pack levels, which hold LevelInfo entries pairing a
 * level order with its play state.
 */
using System.Collections.Generic;

public class PackItem
{
    public string name;
    public List<PackLevel> PackLevels;

    public bool finished;
    public bool locked;
}

public class PackLevel
{
    public string name;
    public int index;
    public int levelCount;

    public int startOrder;

    public List<LevelInfo> Levels;

}

public class LevelInfo
{
    public int levelOrder;
    public PlayState state;
}
