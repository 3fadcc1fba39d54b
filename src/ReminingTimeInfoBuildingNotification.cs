/*
 * Writes a collect countdown into a label and ends the bubble after a delay. Init stores the
 * income data and starts a coroutine that waits the given seconds and then runs the callback.
 * Every frame, Update rebuilds the label text from the timer named by the data's TimerUniqId.
 */
using System.Collections;
using Assets.Main.src.app.screens.cityBuilder.storage;
using Assets.External_Assets.Utils.time.timeManager;
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils;

public class ReminingTimeInfoBuildingNotification : MonoBehaviour
{

    #region PRIVATE_MEMBERS

    [SerializeField]
    private Text _counterText;

    IncomeBuildingVO _incomeVo;

    #endregion

    #region PUBLIC_METHODS

    public void Init(IncomeBuildingVO incomeVo, float timeOutNotifi, System.Action onTimeOut)
    {
        _incomeVo = incomeVo;

        StartCoroutine(OnTimeOut(timeOutNotifi, onTimeOut));
    }

    #endregion

    #region PRIVATE_METHODS

    private IEnumerator OnTimeOut(float time, System.Action onTimeOut)
    {
        // WaitForSeconds counts scaled time. If this component's object is destroyed first, the
        // coroutine stops and the callback never runs.
        yield return new WaitForSeconds(time);
        onTimeOut?.Invoke();
    }

    void Update()
    {
        if (_incomeVo != null)
        {
            string uniqId = _incomeVo.TimerUniqId;
            _counterText.text = "Collect in " + TimeManager.Instance.GetTimerInfoExpireteTimeFormat(uniqId, DateTimeHelper.FormatType.DIGITAL);
        }
    }

    #endregion

}
