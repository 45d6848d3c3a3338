/*
 * Picks, plays and keeps up background music by mode, saves and restores its position, and limits
 * how many sounds of the same clip play at once. Awake prepares everything: it fills the random
 * tables, builds the static channel list, finds the music source and listener, applies saved
 * volumes and maps each musicMode to a clip array in mmodes. Play requests go through SetAndPlay,
 * which asks CheckMusicPlaying whether a restart is needed, records lastMusicMode and lastMusicID,
 * and hands off to SetActiveMusic, which stops and restarts the shared soundClass through
 * castSound. Update polls CheckMusic, which picks another track of the last mode once the current
 * one stops. FileSave and FileLoad write and read the same mode, ID and time so playback can
 * resume.
 */
using System;
using System.IO;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// lastMusicID -1 means no track chosen yet, and indexInArray -1 makes the first Randomize call
    /// read table entry 0.
    /// </summary>
    public AudioManager() {
        lastMusicID = -1;
        slowPlayTimer = 1f;
        slowStopTimer = 1f;
        waitingTimeBeforeCheck = 1f;
        mmodes = new Hashtable();
        indexInArray = -1;
        maxAmountOfSameClips = 5;
    }

    public CastSound castSound = default(CastSound);
    public AudioListener audioListener = default(AudioListener);
    public float test = default(float);
    public MusicContainer musicContainer = default(MusicContainer);
    public AudioSource musicSource = default(AudioSource);
    public int musicPriority = default(int);
    /// <summary>
    /// Index into the current mode's clip array of the track last chosen.
    /// </summary>
    private int lastMusicID;
    private musicMode lastMusicMode = default(musicMode);
    public float slowPlayTimer;
    public float slowStopTimer;
    /// <summary>
    /// Seconds CheckMusic waits before testing whether the music has stopped.
    /// </summary>
    public float waitingTimeBeforeCheck;
    public PitchSettings pitchSettings = default(PitchSettings);
    public AudioRolloffMode rolloffMode = default(AudioRolloffMode);
    /// <summary>
    /// Wraps musicSource; every music start and stop goes through castSound with this object.
    /// </summary>
    private soundClass music;
    /// <summary>
    /// Last music volume set; copied into music.maxVolume on every track change.
    /// </summary>
    private float currentMusicVolume = default(float);
    /// <summary>
    /// Keys are musicMode values; values are clip arrays read through runtime length and index
    /// lookups.
    /// </summary>
    private Hashtable mmodes;
    /// <summary>
    /// randomCount, the two tables, their value range and indexInArray form a fixed pool of random
    /// values that Awake fills and both Randomize overloads read in turn, wrapping after
    /// randomCount advances.
    /// </summary>
    public int randomCount = default(int);
    public int[] basisRandomArrayInt;
    public int minValueInt = default(int);
    public int maxValueInt = default(int);
    public float[] basisRandomArrayFloat;
    public int indexInArray;
    /// <summary>
    /// Busy flag so only one CheckMusic waits at a time.
    /// </summary>
    private bool checkingMusic = false;
    public AudioClip[] audioClips;
    public int maxAmountOfSameClips;
    /// <summary>
    /// One channel per entry of audioClips, shared by all instances since it is static.
    /// </summary>
    [NonSerialized]
    public static AudioChannelList[] audioChannels;

    /// <summary>
    /// The names produced here are the ones stringToMusicMode parses back, so FileSave output
    /// round-trips; an unknown value logs and yields an empty string.
    /// </summary>
    public virtual string musicModeToString(musicMode mmode) {
        string str;
        if (System.Object.Equals(mmode, musicMode.mainMenu)) {
            str = "mainMenu";
        } else if (System.Object.Equals(mmode, musicMode.normal)) {
            str = "normal";
        } else if (System.Object.Equals(mmode, musicMode.silence)) {
            str = "silence";
        } else if (System.Object.Equals(mmode, musicMode.calm)) {
            str = "calm";
        } else if (System.Object.Equals(mmode, musicMode.dynamic)) {
            str = "dynamic";
        }
        else {
            Debug.Log("Failed to convert musicMode" + mmode + "to String");
            str = string.Empty;
        }
        return str;
    }

    /// <summary>
    /// Unknown or null text logs and falls back to normal, so a damaged save still loads a playable
    /// mode.
    /// </summary>
    public virtual musicMode stringToMusicMode(string mmode) {
        musicMode mode;
        if (System.String.Equals(mmode, "mainMenu")) {
            mode = musicMode.mainMenu;
        } else if (System.String.Equals(mmode, "normal")) {
            mode = musicMode.normal;
        } else if (System.String.Equals(mmode, "silence")) {
            mode = musicMode.silence;
        } else if (System.String.Equals(mmode, "calm")) {
            mode = musicMode.calm;
        } else if (System.String.Equals(mmode, "dynamic")) {
            mode = musicMode.dynamic;
        }
        else {
            Debug.Log("Failed to convert String" + mmode + "to musicMode");
            mode = musicMode.normal;
        }
        return mode;
    }

    /// <summary>
    /// Random-track variant; it must run as a coroutine because its retries wait a frame. Modes
    /// missing from mmodes fall back to normal.
    /// </summary>
    public virtual IEnumerator SetAndPlay(musicMode mmode) {
        int ID = default(int);
        if (!mmodes.ContainsKey(mmode)) {
            mmode = musicMode.normal;
        }
        // Proceeds unless the same mode is already mid-track; ID -1 means any track of that mode
        // counts as a match.
        if (this.CheckMusicPlaying(musicSource, mmode, (int)-1)) {
            lastMusicMode = mmode;
            if (!System.Object.Equals(UnityRuntimeServices.GetProperty(mmodes[mmode], "length"), 0)) {
                // Example: four clips gives Randomize(0, 3), an ID in 0..3.
                ID = this.Randomize((int)0, (int)(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(mmodes[mmode], "length"), (int)1))));
                if (System.Object.Equals(mmode, lastMusicMode)) {
                    // Waits one frame per retry. A one-track mode has no other ID to pick, so
                    // the loop only runs when the mode has more than one track.
                    while (System.Object.Equals(ID, lastMusicID) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(mmodes[mmode], "length"), (int)1))) {
                        yield return null;
                        ID = this.Randomize((int)0, (int)(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(mmodes[mmode], "length"), (int)1))));
                    }
                }
                lastMusicID = ID;
            }
            else {
                // With no clips, ID 0 fails SetActiveMusic's range check, so the current music is
                // only stopped.
                lastMusicID = 0;
            }
            this.StartCoroutine_Auto(this.SetActiveMusic(mmode, lastMusicID, (float)0));
        }
    }

    /// <summary>
    /// Chosen-track variant: clamps musicID into 0..length-1, so 7 with four clips becomes 3 and -2
    /// becomes 0. It does not wait.
    /// </summary>
    public virtual void SetAndPlay(musicMode mmode, int musicID) {
        if (!mmodes.ContainsKey(mmode)) {
            mmode = musicMode.normal;
        }
        if (musicID < 0) {
            musicID = 0;
        }
        // With an empty clip array this clamp gives -1, which SetActiveMusic ignores after
        // stopping the music.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", musicID, UnityRuntimeServices.GetProperty(mmodes[mmode], "length")))) {
            musicID = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(mmodes[mmode], "length"), (int)1));
        }
        if (this.CheckMusicPlaying(musicSource, mmode, musicID)) {
            lastMusicMode = mmode;
            lastMusicID = musicID;
            this.StartCoroutine_Auto(this.SetActiveMusic(mmode, musicID, (float)0));
        }
    }

    /// <summary>
    /// Delayed variants are coroutines and do nothing unless started with StartCoroutine.
    /// </summary>
    public virtual IEnumerator PlayMusic(musicMode mmode, float delay) {
        yield return new WaitForSeconds(delay);
        this.StartCoroutine_Auto(this.SetAndPlay(mmode));
    }

    public virtual IEnumerator PlayMusic(musicMode mmode, int musicID, float delay) {
        yield return new WaitForSeconds(delay);
        this.SetAndPlay(mmode, musicID);
    }

    /// <summary>
    /// Immediate entry points; the random variant is still started as a coroutine because it may
    /// wait frames.
    /// </summary>
    public virtual void PlayMusic(musicMode mmode) {
        this.StartCoroutine_Auto(this.SetAndPlay(mmode));
    }

    public virtual void PlayMusic(musicMode mmode, int musicID) {
        this.SetAndPlay(mmode, musicID);
    }

    /// <summary>
    /// Waits for the stop to finish so the clip is swapped only after the old track has stopped. An
    /// ID outside the mode's array leaves the music stopped.
    /// </summary>
    public virtual IEnumerator SetActiveMusic(musicMode mmode, int musicID, float time) {
        yield return castSound.StartCoroutine_Auto(castSound.Stop(music));
        if (musicID >= 0 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", musicID, UnityRuntimeServices.GetProperty(mmodes[mmode], "length")))) {
            music.audioSource.clip = ((UnityEngine.AudioClip)(RuntimeServices.Coerce(RuntimeServices.GetSlice(mmodes[mmode], string.Empty, new object[] {musicID}), typeof(UnityEngine.AudioClip))));
            music.maxVolume= currentMusicVolume;
            castSound.StartCoroutine_Auto(castSound.Play(music));
            // time lets a loaded save resume mid-track; normal playback passes 0. Set once
            // playing, since Play stops the source first, which rewinds it.
            music.audioSource.time = time;
        }
    }

    /// <summary>
    /// Plays any clip without touching lastMusicMode or lastMusicID, so once it stops CheckMusic
    /// follows it with a track of the last mode.
    /// </summary>
    public virtual IEnumerator SetActiveMusic(AudioClip _clip) {
        yield return castSound.StartCoroutine_Auto(castSound.Stop(music));
        music.audioSource.clip = _clip;
        music.maxVolume= currentMusicVolume;
        castSound.StartCoroutine_Auto(castSound.Play(music));
    }

    /// <summary>
    /// Started every frame by Update; while checkingMusic is set, extra starts end at once. After
    /// the wait, a stopped track is followed by a random, different track of the same mode.
    /// </summary>
    public virtual IEnumerator CheckMusic() {
        if (!checkingMusic) {
            checkingMusic = true;
            int ID = default(int);
            yield return new WaitForSeconds(waitingTimeBeforeCheck);
            if (music.isStopped()) {
                ID = this.Randomize((int)0, (int)(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(mmodes[lastMusicMode], "length"), (int)1))));
                while (System.Object.Equals(ID, lastMusicID) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(mmodes[lastMusicMode], "length"), (int)1))) {
                    yield return null;
                    ID = this.Randomize((int)0, (int)(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(mmodes[lastMusicMode], "length"), (int)1))));
                }
                lastMusicID = ID;
                this.StartCoroutine_Auto(this.SetActiveMusic(lastMusicMode, lastMusicID, (float)0));
            }
            checkingMusic = false;
        }
    }

    /// <summary>
    /// Appends only to an existing file: a marker line, the mode name, the track ID and the
    /// playback seconds, the order FileLoad reads back.
    /// </summary>
    public virtual void FileSave(string path) {
        string saveFile = Path.Combine(MainSettingsController.dataPath, path);
        if (File.Exists(saveFile)) {
            FileStream fs = File.Open(saveFile, FileMode.Append, FileAccess.Write);
            StreamWriter s = new StreamWriter(fs);
            s.WriteLine("AudioManager_data");
            s.WriteLine(this.musicModeToString(lastMusicMode));
            s.WriteLine(lastMusicID);
            s.WriteLine(musicSource.time);
            s.Close();
            fs.Close();
        }
    }

    /// <summary>
    /// Same four lines as the path version, returned instead of written.
    /// </summary>
    public virtual string[] FileSave() {
        Array Return = new Array();
        Return.Add("AudioManager_data");
        Return.Add(string.Empty + this.musicModeToString(lastMusicMode));
        Return.Add(string.Empty + lastMusicID);
        Return.Add(string.Empty + musicSource.time);
        return (string[])Return.ToBuiltin(typeof(string));
    }

    /// <summary>
    /// Skips lines up to the marker; a missing marker or any missing field plays a random normal
    /// track instead.
    /// </summary>
    public virtual void FileLoad(string path) {
        string saveFile = Path.Combine(MainSettingsController.dataPath, path);
        object line = null;
        if (File.Exists(saveFile)) {
            FileStream fs = File.Open(saveFile, FileMode.Open, FileAccess.Read);
            StreamReader s = new StreamReader(fs);
            line = s.ReadLine();
            while (!System.Object.Equals(line, "AudioManager_data") && !System.Object.Equals(line, null)) {
                line = s.ReadLine();
            }
            if (System.Object.Equals(line, null)) {
                this.StartCoroutine_Auto(this.SetAndPlay(musicMode.normal));
            }
            else {
                line = s.ReadLine();
                if (!System.Object.Equals(line, null)) {
                    lastMusicMode = this.stringToMusicMode(((string)(RuntimeServices.Coerce(line, typeof(string)))));
                }
                else {
                    this.StartCoroutine_Auto(this.SetAndPlay(musicMode.normal));
                    return;
                }
                line = s.ReadLine();
                if (!System.Object.Equals(line, null)) {
                    // The ID is not range-checked here; SetActiveMusic ignores IDs outside the
                    // mode's array.
                    lastMusicID = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[] {line}, typeof(MonoBehaviour))) ;
                }
                else {
                    this.StartCoroutine_Auto(this.SetAndPlay(musicMode.normal));
                    return;
                }
                line = s.ReadLine();
                if (!System.Object.Equals(line, null)) {
                    // Resumes the saved track at the saved time instead of choosing a new one.
                    this.StartCoroutine_Auto(this.SetActiveMusic(lastMusicMode, lastMusicID, RuntimeServices.UnboxSingle(RuntimeServices.Invoke(typeof(UnityBuiltins), "parseFloat", new object[] {line}))));
                }
                else {
                    this.StartCoroutine_Auto(this.SetAndPlay(musicMode.normal));
                    return;
                }
                s.Close();
                fs.Close();
            }
        }
    }

    /// <summary>
    /// Maps the next int table value, 0..1000, linearly onto min..max and adds 0.5 before the cast
    /// truncates. Example: 0..4 with value 500 gives 2000/1000 + 0.5 = 2.5, so 2; value 1000 gives
    /// 4.5, so 4. The end results cover half as wide a band of table values as the inner ones.
    /// </summary>
    public virtual int Randomize(int min, int max) {
        // Reversed bounds are swapped so the mapping runs from the smaller value upward.
        if (min>max) {
            int temp;
            temp = min;
            (min)= max;
            (max)= temp;
        }
        // Shared with the float overload; wraps to 0 after randomCount entries, so the sequence
        // repeats.
        indexInArray ++;
        if (indexInArray>=randomCount) {
            indexInArray = 0;
        }
        return (int)(((float)(((basisRandomArrayInt[indexInArray]) * (((float)(max)) - ((float)(min))))) / ((float)(((float)(maxValueInt)) - ((float)(minValueInt))))) + ((float)(min)) + (0.5f));
    }

    /// <summary>
    /// The int overload picks one of equal slices of min..max and the float table places the value
    /// inside it. Example: 1.25..3.75 gives an int in 1..3, so one of three slices 2.5/3 wide.
    /// </summary>
    public virtual float Randomize(float min, float max) {
        if (min>max) {
            float temp;
            temp = min;
            (min)= max;
            (max)= temp;
        }
        indexInArray ++;
        if (indexInArray>=randomCount) {
            indexInArray = 0;
        }
        int eMin;
        int eMax;
        // Splits each bound into its integer part and fraction; the integer parts choose a slice
        // through the int overload.
        eMin = ((int)(min));
        (min) -= eMin;
        eMax = ((int)(max));
        (max) -= eMax;
        // This call advances indexInArray again, so a float call uses two advances and reads both
        // tables at the later index.
        int tempInt = this.Randomize(eMin, eMax);
        // The float table value divided by 0.999999 spans 0..1 and places the result within the
        // chosen slice. Example: 0..2 with int result 1 and table value 0.5 gives 0 + 1.5 * 2 / 3
        // = 1.
        return (((float)(eMin)) + min) + (((float)(tempInt - eMin)) + ((float)(basisRandomArrayFloat[indexInArray])) / 0.999999f) * ((((float)(eMax)) + max) - (((float)(eMin)) + min)) / ((float)(eMax - eMin + 1));
    }

    public virtual void Awake() {
        int i;
        // Table size and ranges are set here, overriding Inspector values, before anything draws
        // from them.
        randomCount = 300;
        minValueInt = 0;
        maxValueInt = 1000;
        basisRandomArrayInt = new int[randomCount];
        basisRandomArrayFloat = new float[randomCount];
        for (i=0; i<randomCount; i ++) {
            // The int overload of Range excludes its upper bound, hence +1 to include 1000.
            basisRandomArrayInt[i] = UnityEngine.Random.Range((int)minValueInt, (int)(((int)maxValueInt) + 1));
            basisRandomArrayFloat[i] = UnityEngine.Random.Range((float)0, (float)0.999999f);
        }
        AddAudioSourceToChannels();
        GameObject player = GameObject.FindWithTag("Player");
        PlayerScript playerSc = null;
        AudioSource playerAS = null;
        AudioListener playerAL = null;
        // The player's AudioObject supplies the listener and music source only when none were
        // assigned.
        if (player != null) {
            playerSc = ((PlayerScript)player.GetComponent(typeof(PlayerScript)));
            if ((playerSc as Component) != null) {
                GameObject playerAO = playerSc.AudioObject;
                if (playerAO != null) {
                    playerAS = ((AudioSource)playerAO.GetComponent(typeof(AudioSource)));
                    playerAL = ((AudioListener)playerAO.GetComponent(typeof(AudioListener)));
                }
            }
        }
        if (audioListener == null) {
            audioListener = playerAL;
        }
        if (musicSource == null) {
            musicSource = playerAS;
        }
        musicSource.priority = musicPriority;
        // Music ignores AudioListener.volume, so SetMainVolume does not scale it; its level comes
        // from SetMusicVolume.
        musicSource.ignoreListenerVolume = true;
        if (File.Exists((MainSettingsController.getDataPath() + "/Settings.k"))) {
            Array s = new Array();
            s = nz.FileToArray((MainSettingsController.getDataPath() + "/Settings.k"));
            // Entries 3 and 2 of the array built from Settings.k are read as master and music
            // volume. This runs before music exists, so the music volume reaches it through
            // currentMusicVolume.
            this.SetMainVolume(UnityBuiltins.parseFloat(s[3] as string));
            this.SetMusicVolume(UnityBuiltins.parseFloat(s[2] as string));
        }
        lastMusicID = -1;
        // normal is the mode CheckMusic draws from until a play request changes it.
        lastMusicMode = musicMode.normal;
        mmodes.Add(musicMode.mainMenu, musicContainer.mainMenuClips);
        mmodes.Add(musicMode.normal, musicContainer.audioClips);
        mmodes.Add(musicMode.calm, musicContainer.calmClips);
        mmodes.Add(musicMode.dynamic, musicContainer.dynamicClips);
        mmodes.Add(musicMode.silence, musicContainer.silenceClips);
        // Created after musicSource is resolved, so it wraps the final source.
        music = new soundClass(musicSource, -1, 0, true, true, slowPlayTimer, pitchSettings, rolloffMode, false);
        music.setIsMusic(true);
    }

    public virtual void SetMainVolume(float volume) {
        AudioListener.volume = volume;
    }

    /// <summary>
    /// Applies at once to the source and is stored for later tracks, since SetActiveMusic resets
    /// music.maxVolume on each change.
    /// </summary>
    public virtual void SetMusicVolume(float volume) {
        if (musicSource != null) {
            musicSource.volume = volume;
        }
        currentMusicVolume = volume;
    }

    /// <summary>
    /// Returns false only when the mode, and the ID unless it is -1, match what is loaded and the
    /// clip is mid-play. Example: calm track 2 at 30 of 120 seconds blocks calm with ID -1 or 2 but
    /// not ID 1; a clip at time 0 counts as not playing.
    /// </summary>
    public virtual bool CheckMusicPlaying(AudioSource source, musicMode mmode, int ID) {
        if ((source != null) && (source.clip != null) && (System.Object.Equals(mmode, lastMusicMode)) && ((ID == -1) || ((ID != -1) && (System.Object.Equals(ID, lastMusicID))))){
            if ((source.time > 0) && (source.time < source.clip.length)) {
                return false;
            }
            return true;
        }
        return true;
    }

    public virtual void Update() {
        // A new CheckMusic each frame; its busy flag discards all but one.
        this.StartCoroutine_Auto(this.CheckMusic());
    }

    /// <summary>
    /// Channel i is named after audioClips[i], so the index getChannelID returns equals the clip's
    /// position in audioClips.
    /// </summary>
    public virtual void AddAudioSourceToChannels() {
        int i = 0;
        Array tempList = new Array();
        for (i = 0; i < audioClips.Length; i++) {
            AudioChannelList channel = new AudioChannelList(((UnityEngine.Object)audioClips[i]).name, i, maxAmountOfSameClips);
            tempList.Add(channel);
        }
        audioChannels = (AudioChannelList[])tempList.ToBuiltin(typeof(AudioChannelList));
        tempList.Clear();
    }

    /// <summary>
    /// Return codes: 0 added or not managed, 1 no limit (maxCount 0 or negative), 2 list already
    /// being modified. When the list holds more than maxCount entries, the first and oldest is
    /// stopped and removed before the new source is appended.
    /// </summary>
    public virtual int AddAudioSourceToChannel(AudioChannelList audioChannelList, soundClass source) {
        if (!source.controllableByChannels) {
            return 0;
        }
        if ((System.Object.Equals(audioChannelList.maxCount, 0)) || ((audioChannelList.maxCount < 0))) {
            return 1;
        }
        // modifyStatus is a busy flag; callers get 2 and the source is not added.
        if (audioChannelList.modifyStatus) {
            return 2;
        }
        audioChannelList.modifyStatus = true;
        if (audioChannelList.channels.length > audioChannelList.maxCount) {
            soundClass tar = ((soundClass)(audioChannelList.channels.Shift()));
            if (!System.Object.Equals(tar, null)) {
                castSound.StartCoroutine_Auto(castSound.Stop(tar));
            }
        }
        audioChannelList.channels.Add(source);
        audioChannelList.modifyStatus = false;
        return 0;
    }

    /// <summary>
    /// A negative ID, as getChannelID returns for unknown clips, adds nothing and returns 0.
    /// </summary>
    public virtual int AddAudioSourceToChannel(soundClass _source, int _id) {
        if (_id >= 0) {
            return this.AddAudioSourceToChannel(((AudioChannelList)(audioChannels[_id])), _source);
        }
        return 0;
    }

    /// <summary>
    /// Linear search by clip name; the first channel with the same name wins, and a null clip gives
    /// -1.
    /// </summary>
    public virtual int getChannelID(AudioSource _source) {
        UnityEngine.AudioClip _name = _source.clip;
        int _sid = -1;
        foreach (AudioChannelList channel in audioChannels) {
            _sid++;
            if (_name != null && System.String.Equals(channel.name, _name.name)) {
                return _sid;
            }
        }

        return -1;
    }

    /// <summary>
    /// Same search, starting from a clip instead of a source.
    /// </summary>
    public virtual int getChannelID(AudioClip _clip) {
        UnityEngine.AudioClip _name = _clip;
        int _sid = -1;
        foreach (AudioChannelList channel in audioChannels) {
            _sid++;
            if (_name != null && System.String.Equals(channel.name, _name.name)) {
                return _sid;
            }
        }

        return -1;
    }
}
