/*
 * At each poll interval taken from config, it checks reachability and shows the icon on failure.
 * After a failure it skips checks for the configured number of polls before trying again. With a
 * threshold of 3, a failure is followed by three skipped polls, and the next poll resets the count
 * and checks; a threshold of 0 checks at every poll.
 */
using System.Collections;
using LANTAVAN.Utilities;
using UnityEngine;

public class ReachabilityPoll : MonoBehaviour
{
    private int _pollTime;

    private int _failedCheckThreshold;
    private int _failedCheckCount;

    private bool _lastResult = true;

    private void Start()
    {
        _pollTime = LANTAVAN.Server.ConfigAssistant.ReachabilityDisplayInterval;
        _failedCheckThreshold = LANTAVAN.Server.ConfigAssistant.ReachabilityDisplayFailedDelay;

        DontDestroyOnLoad(gameObject);

        StartCoroutine(CheckConnectionPoll());
    }

    private IEnumerator CheckConnectionPoll()
    {
        var poll = true;

        while (poll)
        {
            yield return new WaitForSeconds(_pollTime);
          
            if (_failedCheckCount >= _failedCheckThreshold)
            {
                _lastResult = true;
                _failedCheckCount = 0;
            }

            if (_lastResult)
            {
                _lastResult = Reachability.IsReachable(true);
            }
            else
            {
                _failedCheckCount++;
            }
        }
    }
}
