/*
 * Plays background music, interface sound effects and battle sounds through AudioSources it adds
 * to its own GameObject: one looping music source plus two pools of 16 sources each. A caller
 * picks a clip by enum or index. The Play methods take the first idle source in the matching pool
 * and return its slot, which the indexed Stop methods later use to halt that one sound. Update
 * copies the shared SoundVolume's mute and levels onto every source each frame.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour{

	protected static SoundManager instance;

	/// <summary>
	/// Searches the scene on first access and caches the result; if none exists, it logs an error
	/// and returns null.
	/// </summary>
	public static SoundManager Instance{
		get{
			if (instance == null){
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
				if (instance == null){
					Debug.LogError("SoundManager Instance Error");
				}
			}
			return instance;
		}
	}
	public enum BattleIndex{
		Break_Shield=0,
		Hit_Direct,
		Hit_Fire,
		Hit_Mine,
		Hit_Shield,
		Hit_Shot,
		Throw_Rifle,
		Throw_Shield,
		Wp_Atomic,
		Wp_Canon,
		Wp_Chain,
		Wp_Laser1,
		Wp_Laser2,
		Wp_Laser3,
		Wp_Mine,
		Wp_Missile,
		Wp_Power,
		Wp_Rifle,
		Wp_Spark,
		Wp_Flame,
		Wp_Knuckle,
		Wp_Mashine,
		Leg_Co_2Legs,
		Leg_Co_4Wheels,
		Leg_Co_6Legs,
		Leg_Co_Crawler,
		Leg_Co_Hover,
		Leg_Cy_2Legs,
		Leg_Cy_4Wheels,
		Leg_Cy_6Legs,
		Leg_Cy_Crawler,
		Leg_Cy_Hover,
		Leg_Co_Dash_Intro,
		Leg_Co_Dash_Loop,
		Leg_Cy_Dash_Intro,
		Leg_Cy_Dash_Loop,
		Break_Robot,

	};
	public enum BgmIndex{
		Num,
	};
	/// <summary>
	/// Group names alias their first member: Ui and Ui_Next are both 0, and Ui_Back through
	/// Ui_Error run from 1 to 9. Splash is 10, Battle 15 and Tutorial 20, and the unnamed values
	/// between them still index SE.
	/// </summary>
	public enum SeIndex{
		Ui=0,
		Ui_Next=0,
		Ui_Back,
		Ui_Exit,
		Ui_Hanger,
		Ui_Option,
		Ui_CommonA,
		Ui_CommonB,
		Ui_Color,
		Ui_Scroll,
		Ui_Error,

		Splash=10,
		Splash_Image=10,
		
		Battle=15,
		Battle_Button=15,

		Tutorial=20,
		Tutorial_Pop=20,

		Num=21,
	};

	/// <summary>
	/// When set, every Play method returns -1 without sound; BATTLEblock blocks battle sounds only.
	/// </summary>
	public bool block;
	public bool BATTLEblock;

	private AudioSource BGMsource;
	private AudioSource[] SEsources = new AudioSource[16];
	private AudioSource[] BATTLESources = new AudioSource[16];

	public AudioClip[] BGM;
	public AudioClip[] SE;
	public AudioClip[] BATTLE;

	public SoundVolume volume = new SoundVolume();

	public float BATTLEPitch = 1.0f;

	void Awake(){
		// Counts every object tagged SoundManager and destroys this one when there is more than
		// one. Destroy is deferred, so the rest of Awake still runs on it.
		GameObject [] objs = GameObject.FindGameObjectsWithTag("SoundManager");
		if(objs.Length > 1 ){
			Destroy(this.gameObject);
		}else{
			DontDestroyOnLoad(this.gameObject);
		}

		BGMsource = gameObject.AddComponent<AudioSource>();
		BGMsource.loop=true;
		for(int I=0;I<SEsources.Length;I++){
			SEsources[I] =  gameObject.AddComponent<AudioSource>();
		}
		for(int I=0;I<BATTLESources.Length;I++){
			BATTLESources[I] =  gameObject.AddComponent<AudioSource>();
		}
	}

	void Update(){
		BGMsource.mute = volume.Mute;
		foreach(AudioSource source in SEsources){
			source.mute = volume.Mute;
		}
		foreach(AudioSource source in BATTLESources){
			source.mute = volume.Mute;
		}

		BGMsource.volume = volume.BGM;
		foreach(AudioSource source in SEsources){
			source.volume = volume.SE;
		}
		foreach(AudioSource source in BATTLESources){
			source.volume = volume.BATTLE;
		}
	}
	//***BGM***///
	public void PlayBGM(BgmIndex index){
		PlayBGM((int)index );
	}
	public void PlayBGM(int index){
		if(block){
			return;
		}
		// Out-of-range indices are ignored, and requesting the clip already loaded does not
		// restart it.
		if(0 > index || BGM.Length <= index){
			return;
		}
		if(BGMsource.clip == BGM[index] ){
			return;
		}
		BGMsource.Stop();
		BGMsource.clip = BGM[index];
		BGMsource.Play();
	}
	public void StopBGM(){
		BGMsource.Stop();
		BGMsource.clip = null;
	}

	//***SE***///
	//戻り値：再生しているソースのインデックス
	//ループ再生、鳴っているものを完全に止める場合にStopSEを
	//そうでない場合はStopSE(int index)を使って
	public int PlaySE(SeIndex index,bool loop = false){
		return PlaySE( (int)index , loop );
	}
	public int PlaySE(int index,bool loop = false){
		if(block){
			return -1;
		}
		if(0 > index || SE.Length <= index){
			return -1;
		}
		// Takes the first idle source in slot order; if all 16 are busy, the sound is dropped and
		// -1 returned.
		for(int I=0;I<SEsources.Length;I++){
			AudioSource source = SEsources[I];
			if(!source.isPlaying){
				source.clip = SE[index];
				source.Play();
				source.loop = loop;
				return I;
			}
		}
		return -1;
	}
	public void StopSE(){
		foreach(AudioSource source in SEsources){
			source.Stop();
			source.clip = null;
		}
	}
	public void StopSE(int index){
		if(0 > index || SEsources.Length <= index){
			return;
		}
		SEsources[index].Stop();
		SEsources[index].clip = null;
	}

	//***BATTLE***///
	//戻り値：再生しているソースのインデックス
	//ループ再生、鳴っているものを完全に止める場合にStopBATTLEを
	//そうでない場合はStopBATTLE(int index,int introIndex)を使って
	public int PlayBATTLE(BattleIndex index,bool loop = false,int loopTarget=-1){
		return PlayBATTLE( (int)index , loop, loopTarget );
	}
	public int PlayBATTLE(int index ,bool loop=false,int loopTarget=-1 ){
		if(block){
			return -1;
		}
		if(BATTLEblock){
			return -1;
		}
		if(0 > index || BATTLE.Length <= index){
			return -1;
		}
		for(int I=0;I<BATTLESources.Length;I++){
			AudioSource source = BATTLESources[I];
			if(!source.isPlaying){
				source.clip = BATTLE[index];
				// With loopTarget, playback is delayed by the sample count of the clip on that
				// source. For example, a dash loop queued against its intro's slot starts once the
				// intro's length has passed.
				if( loopTarget != -1 ){
					source.Play((ulong)BATTLESources[loopTarget].clip.samples);
					source.pitch = BATTLEPitch;
				}else{
					source.Play();
					source.pitch = BATTLEPitch;
				}
				source.loop = loop;
				return I;
			}
		}
		return -1;
	}
	public void StopBATTLE(){
		foreach(AudioSource source in BATTLESources){
			source.Stop();
			source.clip = null;
		}
	}
	public void StopBATTLE(int index,int introIndex){
		if(0 > index || BATTLESources.Length <= index){
			return;
		}
		BATTLESources[index].Stop();
		BATTLESources[index].clip = null;

		// A negative introIndex such as -1 skips the second stop, so this overload also halts a
		// single sound.
		if(0 > introIndex || BATTLESources.Length <= introIndex){
			return;
		}
		BATTLESources[introIndex].Stop();
		BATTLESources[introIndex].clip = null;
	}
	public void SetBATTLEPitch(float pitch){
		BATTLEPitch = pitch;
		// Only sounding sources are updated; idle ones pick up BATTLEPitch when next played.
		foreach(AudioSource source in BATTLESources){
			if(source.isPlaying){
				source.pitch = BATTLEPitch;
			}

		}
	}
}
