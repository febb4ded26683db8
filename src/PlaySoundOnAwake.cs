/*
 * Plays a configured clip through AudioController, either as a one-instance effect on Start or on
 * request, or as a temporary music track. PlayLoopedMusic(true) remembers the current music and
 * switches to the clip with a 0.5 s fade, and with playIsolatedTrack it switches back after the
 * clip's length. PlayLoopedMusic(false) cancels that timer and restores the remembered clip, or
 * the loaded package's music when none was remembered.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundOnAwake : MonoBehaviour {

    public bool playOnStart;
	public bool playIsolatedTrack = false;

	private Coroutine _musicIsolationCoroutine;

	public AudioClip sound;

	private AudioClip _oldClip;

	public bool isMusicChange = false;

	void Start(){
		if (sound != null && playOnStart) {
			AudioController.Instance.PlayUnCachedSound (sound,1, true);
		}
	}

	public void PlayLoopedMusic(bool fadeIn = true) {
		if (fadeIn) {
			_oldClip = AudioController.Instance.GetCurrentMusicClip ();
			if (playIsolatedTrack) {
				// A previous revert timer is stopped so only one is pending.
				if (_musicIsolationCoroutine != null) {
					StopCoroutine (_musicIsolationCoroutine);
				}
				_musicIsolationCoroutine = StartCoroutine (RevertToGameMusic (sound.length));
			}

			AudioController.Instance.ChangeMusicUsingClip (sound, 0.5f,0);
		} else {
			if (_musicIsolationCoroutine != null) {
				StopCoroutine (_musicIsolationCoroutine);
			}
			if (_oldClip == null) {
				//drop back to default music
				_oldClip = SoundPackageLoader.loadedPackage.music;
			}
			AudioController.Instance.ChangeMusicUsingClip (_oldClip, 0.5f,0);
		}
	}

	public void CheckMusicPlay() {
		if (isMusicChange) {
			PlayLoopedMusic (true);
		}
	}

	public void CheckMusicStop() {
		if (isMusicChange) {
			PlayLoopedMusic (false);
		}
	}

	IEnumerator RevertToGameMusic(float time) {
		yield return new WaitForSeconds (time);
		AudioController.Instance.ChangeMusicUsingClip (_oldClip, 0.5f,0);
		_musicIsolationCoroutine = null;
	}

    public void PlaySoundOnce() {
        if (sound != null) {
            AudioController.Instance.PlayUnCachedSound (sound, 1, true);
        }
    }

}
