/*
 * Lazily created singleton holding the session's SaveData for tacos collected and score, plus a
 * static rush counter and plus-five flag. Changes are pushed to the rush meter and, when the UI is
 * active, to ActionPhaseUI.
 */
using UnityEngine;
using Assets.MainConstants;
using Assets.Utils.Audio;

public class SessionDataManager : SaveDataManager
{
    private static SessionDataManager s_instance = null;

    public static bool isPlusFiveActive = false;

    /// <summary>
    /// Static, so every instance and reset share this counter; it rises from 0 to the taco rush
    /// tier.
    /// </summary>
    public static int tacoRushCtr = 0;

    public static SessionDataManager getInstance()
    {
        if (s_instance == null)
        {
            s_instance = new SessionDataManager();
            s_instance.setSaveData(new SaveData());
        }

        return s_instance;
    }

    public void reset()
    {
        if (s_instance == null)
        {
            s_instance = new SessionDataManager();
        }

        setSaveData(new SaveData());
        tacoRushCtr = 0;

        if (RushMeterBehavior.s_instance != null)
        {
            RushMeterBehavior.s_instance.setRushMeter(tacoRushCtr);
        }
    }

    public void incrementTacosCollected()
    {
        // The rush counter stops at the tier while the collected total keeps rising; the max sound
        // plays only on the taco that fills the meter.
        if (tacoRushCtr < GameManager.getTacoRushTier())
        {
            tacoRushCtr = tacoRushCtr + 1;
            // Integer division: a tier of 3 gives 33 per taco, so the full meter is set to 99.
            int allotedPerTaco = 100 / GameManager.getInstance().tacoRushTier;

            if (RushMeterBehavior.s_instance != null)
            {
                RushMeterBehavior.s_instance.setRushMeter(allotedPerTaco * tacoRushCtr);
            }

            if (tacoRushCtr == GameManager.getTacoRushTier())
            {
                AudioManager.playSFX(AudioConstants.SFX_POW_METER_MAX, false, false);
            }
        }

        getSaveData().tacosCollectedCtr++;

        if (GameManager.getIsUIActive())
		{
			ActionPhaseUI.s_instance.setTacoCounter(s_instance.getSaveData().tacosCollectedCtr);
		}
    }

    public int getTacoRushCurrentCount()
    {
        return tacoRushCtr;
    }

    public void setTacoRushCurrentCount(int p_value)
    {
        tacoRushCtr = p_value;
    }

    public bool useTacosAcquired()
    {
        bool hasEnoughTacosForPower = false;

        // Tacos are spent only when the meter is exactly full. The counter and meter then drop to
        // 0 and true is returned; otherwise nothing changes.
        if (tacoRushCtr == GameManager.getTacoRushTier())
        {
            tacoRushCtr = 0;

            if (RushMeterBehavior.s_instance != null)
            {
                RushMeterBehavior.s_instance.setRushMeter(0);
            }

            hasEnoughTacosForPower = true;
        }

        return hasEnoughTacosForPower;
    }

    public void addToScore(int p_value)
    {
        getSaveData().score += p_value;

        if (GameManager.getIsUIActive())
		{
			ActionPhaseUI.s_instance.setPlayerScore(s_instance.getSaveData().score);
		}
    }

    public bool getIsPlusFivePowerActive()
    {
        return isPlusFiveActive;
    }
    public void setIsPlusFivePowerActive(bool p_value)
    {
        isPlusFiveActive = p_value;
    }
}
