using UnityEngine;

/// <summary>
/// Music and sound sources on the Logic object; each is muted and unmuted for the running game.
/// </summary>
public class SoundManage
{
    private static AudioSource music;
    private static AudioSource sound;

    public static void Init()
    {
        music = ViewGlobal.Logic.AddComponent<AudioSource>();
        music.loop = true;
        sound = ViewGlobal.Logic.AddComponent<AudioSource>();
    }

    /// <summary>
    /// The music that already plays is not started again.
    /// </summary>
    public static void PlayBGM(string name)
    {
        if (music.isPlaying && music.clip.name == name)
            return;
        music.clip = Resources.Load<AudioClip>("Sound/" + name);
        music.Play();
    }

    public static void MusicPlay(byte id)
    {
        PlayBGM("music_" + id);
    }

    public static void SoundPlay(string name)
    {
        sound.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
    }

    public static void SoundPlay(byte id)
    {
        SoundPlay("sound_" + id);
    }

    public static void GirlSoundPlay(string name)
    {
        sound.PlayOneShot(Resources.Load<AudioClip>("GirlSound/" + name));
    }

    public static void EnabelMusic(bool value)
    {
        music.mute = !value;
    }

    public static void EnabelSound(bool value)
    {
        sound.mute = !value;
    }
}
