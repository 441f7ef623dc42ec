/// <summary>
/// The player's options, saved through Utility when set. SFX and Vibrate start on and
/// NotShowComplete off.
/// </summary>
public class OptionManager : Singleton<OptionManager>
{
    const string _FILE_sfx = "option_sfx";
    const string _FILE_notShowComplete = "option_not_show_complete";
    const string _FILE_vibrate = "option_vibrate";

    private bool sfx;
    private bool notShowComplete;
    private bool vibrate;

    public OptionManager()
    {
        sfx = Load(_FILE_sfx, true);
        notShowComplete = Load(_FILE_notShowComplete, false);
        vibrate = Load(_FILE_vibrate, true);
    }

    public bool SFX
    {
        get { return sfx; }
        set
        {
            sfx = value;
            Utility.saveValue(_FILE_sfx, sfx);
        }
    }

    // 완료한 맵을 목록에서 숨김
    public bool NotShowComplete
    {
        get { return notShowComplete; }
        set
        {
            notShowComplete = value;
            Utility.saveValue(_FILE_notShowComplete, notShowComplete);
        }
    }

    public bool Vibrate
    {
        get { return vibrate; }
        set
        {
            vibrate = value;
            Utility.saveValue(_FILE_vibrate, vibrate);
        }
    }

    static bool Load(string key, bool defaultValue)
    {
        if (!Utility.isValueStored(key))
            return defaultValue;

        return Utility.loadValue<bool>(key);
    }
}
