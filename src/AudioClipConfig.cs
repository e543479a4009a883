/*
 * Exposes four sound clips as static properties; each read calls Resources.Load again with a fixed
 * path under the AudioClip resources folder.
 */
using UnityEngine;
public class AudioClipConfig 
{
	public static AudioClip BgClip {
		get {
			return Resources.Load<AudioClip>("AudioClip/果汁爱消消音效/背景音乐1");
		}
	}
	public static AudioClip WinClip {

		get {
			return Resources.Load<AudioClip>("AudioClip/果汁爱消消音效/通关");
		}
	}
	
	
	public static AudioClip CupMaxClip {

		get {
			return Resources.Load<AudioClip>("AudioClip/果汁爱消消音效/单个管成功");
		}
	}

	public static AudioClip CupDaoClip {

		get {
			return Resources.Load<AudioClip>("AudioClip/果汁爱消消音效/倒水");
		}
	}
}
