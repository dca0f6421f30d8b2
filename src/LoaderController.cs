/*
 * Shows a global loading panel and makes sure it closes. ShowLoader opens the panel once, marks it
 * active and uses the game state's coroutine runner to schedule CloseLoader after TIMEOUT.
 * CloseLoader cancels that pending timer, closes the panel, raises loaderColosed and clears the
 * flag. The static flag turns repeated show calls into no-ops until a close.
 */
using IsoEngine;
using System;
using System.Collections;
using UnityEngine;
public class LoaderController 
{
    /// <summary>
    /// Raised by CloseLoader only when an active loader is actually closed, not on every call.
    /// </summary>
    public static event Action loaderColosed;

    /// <summary>
    /// Seconds, waited with WaitForSeconds, before an open loader closes itself.
    /// </summary>
    private static readonly float TIMEOUT = 10f;
    private static Coroutine _timeoutCorutine;
    private static bool _loaderActive;
    public static void ShowLoader()
    {
        // While a loader is up, further calls neither reopen the panel nor start a second timer.
        if (!_loaderActive)
        {
            UIManager.onShowPanel(UiPanel.Loader);
            _loaderActive = true;
            try
            {
                // The timer needs a MonoBehaviour host. Without game state, the loader stays open
                // until CloseLoader is called directly.
                if (GameState.Get() != null)
                {
                    _timeoutCorutine = GameState.Get().StartCoroutine(DelayAction(TIMEOUT, CloseLoader));
                }
            }
            catch (IsoException e)
            {
                Debug.LogErrorFormat("Gamestate == null on Loader Show: Message {0}",e.Message);
            }
                
           
           
        }
    }

    public static void CloseLoader()
    {
        if (_timeoutCorutine != null)
        {
            try
            {
                if (GameState.Get() != null)
                {
                    GameState.Get().StopCoroutine(_timeoutCorutine);
                }
            }
            catch (IsoException e)
            {
                Debug.LogErrorFormat("Gamestate == null on Loader Show: Message {0}", e.Message);
            }

        }

        // Only an active loader is closed and announced, so extra calls change nothing.
        if (_loaderActive)
        {
            UIManager.onClosePanel(UiPanel.Loader);

            if (loaderColosed != null)
            {
                loaderColosed();
            }
            _loaderActive = false;
        }
    }
    /// <summary>
    /// Waits delay seconds, then runs action. A null action just ends the wait.
    /// </summary>
    private static IEnumerator DelayAction(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
    }
}
