/*
 * Every frame, copies gem, gold, power, monster and ultraman values from GameModel.Instance into
 * the top-bar labels. Power is shown as current/max, and the recharge countdown label is visible
 * only while power is below its maximum.
 */
using UnityEngine;


public class DKTopBar : MonoBehaviour
{
    public UILabel powerLabel;
    public UILabel lastTime;
    public UILabel monsterLabel;
    public UILabel ultramanLabel;
    public UILabel goldLabel;
    public UILabel gemLabel;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        gemLabel.text = GameModel.Instance.Gem.ToString();
        goldLabel.text = GameModel.Instance.Gold.ToString();
        powerLabel.text = GameModel.Instance.Power + "/" + GameModel.Instance.MaxPower;

        if (GameModel.Instance.Power < GameModel.Instance.MaxPower)
        {
            if (!lastTime.gameObject.activeSelf)
            {
                NGUITools.SetActive(lastTime.gameObject, true);
            }
            // AddPowerCD is split into minutes and seconds, each padded to two digits. For
            // example, 125 gives "02:05".
            int s = GameModel.Instance.AddPowerCD % 60;
            int m = GameModel.Instance.AddPowerCD / 60;
            string ss = s < 10 ? "0" + s.ToString() : s.ToString();
            string mm = m < 10 ? "0" + m.ToString() : m.ToString();
            lastTime.text = mm + ":" + ss;
        }
        else
        {
            // At full power the countdown label is hidden every frame.
            NGUITools.SetActive(lastTime.gameObject, false);
        }

        monsterLabel.text = GameModel.Instance.Monster.ToString();
        ultramanLabel.text = GameModel.Instance.Ultraman.ToString();
    }
}
