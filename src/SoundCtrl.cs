/*
 * Wraps one AudioSource created as a child object and plays clips that GameCtrl looks up by
 * numeric sound id. init must run before playback, since playSound and stopSound return early
 * without a source. playSound restarts or updates the current clip when the id matches, or loads a
 * new clip, swaps it in and can unload the previous one; m_PlayTime counts down the clip length
 * each frame. Application pause and focus events stop a playing looping sound and replay it by id
 * on resume.
 */
using UnityEngine;

public class SoundCtrl : MonoBehaviourEx
{
	public float m_PlayTime { get; private set; }

	public float m_PlayTimeMax { get; private set; }

	private AudioSource m_audioSource;

	private bool m_isAutoUnload;

	private int m_playSoundId;

	private int m_resumeSoundId;

	private float m_volume;

	private bool m_is_loop;

	private int m_TrackIndex;

	/**
	 * 再生中
	 */
	public bool isPlaying {
		get {
			// True only after a non-zero id was played and while the source is playing.
			if (null == m_audioSource || 0 == m_playSoundId || !m_audioSource.isPlaying) {
				return false;
			}
			else {
				return true;
			}
		}
	}


    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="track_idx">Track index.サウンドの優先順 少ないほど優先</param>
    /// <param name="_is_loop">If set to <c>true</c> _is_loop.ループするかどうか</param>
    /// <param name="_is_auto_unload">If set to <c>true</c> auto unload.打ち切る際に解放するかどうか</param>
	public void init(int track_idx, bool _is_loop, bool _is_auto_unload) {

		m_TrackIndex = track_idx;

		m_PlayTime = 0.0f;
		m_PlayTimeMax = 0.0f;
		
		m_isAutoUnload = _is_auto_unload;
		
		m_playSoundId = 0;
		m_resumeSoundId = 0;

		// Audio用子ゲームオブジェクトを生成
		m_audioSource = NGUITools.AddChild<AudioSource>(gameObject);
		m_audioSource.gameObject.name = "AudioSource";
		m_audioSource.clip = null;
		m_audioSource.loop = _is_loop;
		m_audioSource.playOnAwake = false;
		// The track index becomes the AudioSource priority, where lower values win.
		m_audioSource.priority = m_TrackIndex;
		m_audioSource.Stop ();

		m_is_loop = _is_loop;

	}
	
	void Update()
	{
		// Remaining seconds of the clip; it stops decreasing once it reaches zero or slightly
		// below.
		if (m_PlayTime > 0.0f) {
			m_PlayTime = m_PlayTime - Time.deltaTime;
		}
	}
	
	/**
	 * サウンドを再生する
	 * @param _sound_id 再生したいサウンドのID
	 * @param _is_force サウンドが再生されていても再生を上書きするどうか
	 * @param _volume 再生のボリューム
	 * @param _is_loop ループ再生かどうか
	 */
	public void playSound(int _sound_id, bool _is_force, float _volume, bool _is_loop) 
	{
		// Id 0 is ignored; it is also m_playSoundId's value when nothing has been played.
		if (false == m_audioSource || 0 == _sound_id) {
			return;
		}

		// A repeated non-forced, non-looping id restarts the current clip without any lookup.
		if (m_playSoundId == _sound_id && false == _is_force && !_is_loop) {
			m_audioSource.Play();
			return;
		}

		int old_sound_id = m_playSoundId;
		string sound_name = GameCtrl.Instance.getSoundName (_sound_id);
		if (string.IsNullOrEmpty (sound_name)) {
			Logger.log ("Sound is not found!  id: " + _sound_id);
			return;
		}

		m_volume = _volume;

		m_is_loop = _is_loop;

		// 現在と同じかつ強制上書きでない場合、処理を抜ける
		if (null != m_audioSource.clip && old_sound_id == _sound_id && false == _is_force) {
			if (!m_audioSource.isPlaying) {
				m_audioSource.volume = m_volume;
				m_audioSource.Play();
			}
			else {
				if (m_audioSource.volume != m_volume) {
					m_audioSource.volume = m_volume;
				}
			}
			m_audioSource.loop = m_is_loop;
			m_PlayTime = m_audioSource.clip.length;
			m_PlayTimeMax = m_PlayTime;
			return;
		}

		// The new clip is loaded before anything stops, so a failed load leaves the current sound
		// playing.
		Object audio_clip = GameCtrl.Instance.loadSound(_sound_id);
		if(null != audio_clip) {

			// 強制停止
			stopSound();

			string old_sound_name = string.Empty;
			// 古いサウンドをアンロードするか
			if(null != m_audioSource.clip) {
				old_sound_name = m_audioSource.clip.name;
				m_audioSource.clip = null;
			}

			// 新しいサウンド設定
			AudioClip clip = audio_clip as AudioClip;
			m_audioSource.volume = m_volume;
			m_audioSource.loop = m_is_loop;
			m_audioSource.clip = clip;
			m_audioSource.Play();
			
			// 過去のサウンドをアンロード
			if(m_isAutoUnload && false == string.IsNullOrEmpty(old_sound_name)) {
				// The old clip is unloaded by its id only after the new one plays, and only on
				// auto-unload tracks.
				GameCtrl.Instance.unloadSound(old_sound_id);
			}
			
			// 今回したサウンドIDを残しておく
			m_playSoundId = _sound_id;

			m_PlayTime = m_audioSource.clip.length;
			m_PlayTimeMax = m_PlayTime;

		}
	}
	
	/**
	 * サウンドを停止する
	 */
	public void stopSound()
	{
		stopSound (0.0f);
	}

	public void stopSound(float _time)
	{
		if (false == m_audioSource) {
			return;
		}
		
		// A positive time fades volume to 0 over that many seconds and leaves the source playing;
		// zero cancels any tween and stops at once.
		if (0.0f < _time) {	// フェードアウトしていく場合
			iTween.AudioTo(m_audioSource.gameObject, 0.0f, m_audioSource.pitch, _time);
		}
		else {	// 停止させる場合
			iTween.Stop(m_audioSource.gameObject);
			m_audioSource.Stop();
		}
	}
	
	public void changeVolume(float vol)
	{
		if (null != m_audioSource) {
			m_audioSource.volume = vol;
		}
	}
	
	/// <summary>
	/// バックグラウンド移行時に止める・戻ってきた場合にリジューム
	/// </summary>
	/// <param name="pause">pause.true=止める、false=リジューム</param>
	private void suspend(bool pause)
	{
		if (!m_audioSource) {
			return;
		}
		
		if (pause) {
			// Only a playing looping sound is remembered for resume; other sounds are left as they
			// are.
			if(m_audioSource.loop) {
				AudioClip clip = m_audioSource.isPlaying ? m_audioSource.clip : null;
				if(null != clip) {
					if(0 != m_playSoundId) {
						m_resumeSoundId = m_playSoundId;
					}
					stopSound();
				}
			}
		} else {
			if(0 != m_resumeSoundId) {
				// Same id without force, so playSound keeps the loaded clip instead of reloading
				// it.
				playSound(m_resumeSoundId, false, m_audioSource.volume, m_is_loop);
				m_resumeSoundId = 0;
			}
		}
	}
	
	void OnApplicationPause(bool pause)
	{
		suspend(pause);
	}
	
	void OnApplicationFocus(bool pause)
	{
		// Losing focus (false) pauses and regaining it resumes, matching OnApplicationPause.
		suspend(!pause);
	}
}
