/// <summary>
/// Plain value pairs: a minion index with a count, and a tower index with a position index, each
/// set by a constructor.
/// </summary>
public struct StageMinion
{
    public int _mIndex;
    public int _mNum;

    public StageMinion(int index, int num)
    {
        _mIndex = index; ;
        _mNum = num;
    }
}


public struct StageTower
{
    public int _index;
    public int _posIndex;

    public StageTower(int index, int posIndex)
    {
        _index = index;
        _posIndex = posIndex;
    }
}
