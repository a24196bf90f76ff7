/*
 * When enabled, registers a repeating timer that counts down from 3. At zero it unregisters the
 * timer and asks ThorTrainingUI to show the next step, and disabling also unregisters it.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
using Client.UI.Thor;

public class IntroTraining:MonoBehaviour
{
	private long _TimerID = 0;
	private int _CountTime = 3;

	void updateCountDown()
	{
		_CountTime--;
		if(_CountTime <= 0)
		{
			Client.Util.Timer.UnRegister(_TimerID);
			ThorTrainingUI.Instance.ShowNext();
		}
	}

	void OnEnable()
	{
		_CountTime = 3;
		_TimerID = Client.Util.Timer.CyclicExecute(1,updateCountDown);
	}

	void OnDisable()
	{
		Client.Util.Timer.UnRegister(_TimerID);
	}

}
