/// <summary>
/// Decides when a rewarded video or an interstitial is asked for; none once the unlock is bought.
/// </summary>
public class MonetizeLogic
{
    private const int DeathsPerInterstitial = 3;

    static MonetizeLogic _inst;
    public static MonetizeLogic inst {
        get {
            if (_inst == null) {
                _inst = new MonetizeLogic();
            }
            return _inst;
        }
    }

    int _deathCount;

    MonetizeLogic() {
    }

    public bool IsNeedVideoForRespawn() => !Purchaser.isUnlockBought;

    public bool IsNeedVideoForHints() => !Purchaser.isUnlockBought;

    public void ShowInterstitialByDeathNumber() {
        _deathCount++;
        if (_deathCount % DeathsPerInterstitial == 0 && !Purchaser.isUnlockBought) {
            GoogleMobileAdsStepmotherScript.ShowInterstitial();
        }
    }
}
