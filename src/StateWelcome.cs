/*
 * Welcome state: pushes the welcome screen and publishes EventStartLoading. A coroutine waits two
 * seconds, then switches to chapter selection. Leaving pops the screen.
 */
using GameGUI;
using System.Collections;
using UnityEngine;
using Events;

public class StateWelcome : AppStateManager.IAppState
{
    public SimpleGUI GUI;

    public override void AppStateEnter(bool animated)
    {
        GUI.PushScreen("Screen.Welcome");
        StartCoroutine(Loading());
    }

    private IEnumerator Loading()
    {
        EventAggregator.Publish(new EventStartLoading());

        yield return new WaitForSeconds(2);

        Alg.Singleton<AppStateManager>.Instance.Start(typeof(StateChapterSelect), false);
    }

    public override void AppStateLeave(bool animated)
    {
        GUI.PopScreen();
    }
}
