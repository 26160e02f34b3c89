/// <summary>
/// Holds one mail: id, title, text, up to two token rewards with amounts, creation time, message
/// type and _lver. _isDeleted starts false and BTMailController.CheckDelMail sets it when the
/// mail's rewards are granted.
/// </summary>
public class BTMail {
    public string _mailId;
    public string _title;
    public string _desc;
    public TOKEN _tokenReward0;
    public int _valReward0;
    public TOKEN _tokenReward1;
    public int _valReward1;
    public int _createTime;
    public int _typeMsg;
    public int _lver;

    // refirm check mail
    public bool _isDeleted;

    public BTMail(string mailId, string title, string desc,
        TOKEN t0, int val0, TOKEN t1, int val1, int ctime, int typeMsg, int lver) {
        _mailId = mailId;
        _title = title;
        _desc = desc;
        _tokenReward0 = t0;
        _valReward0 = val0;
        _tokenReward1 = t1;
        _valReward1 = val1;
        _createTime = ctime;
        _typeMsg = typeMsg;
        _lver = lver;
        _isDeleted = false;
    }
}
