/*
 * Loads a sound bank into a map of named cues, then plays each cue as a new instance of its wave.
 * One-shot sounds go into a shared list until Update drops the stopped ones, while a single song
 * slot holds the looping track. Volumes are kept per category and for the song, and are applied
 * both when something starts and when a volume changes. XACTProject must run before any cue is
 * played, and GameManager must already hold its content manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XNALibrary
{
    /// <summary>
    /// Plays the game's cues by name. The audio project is a sound bank file that lists each cue
    /// with its wave file and category, one cue a line: "name|wave file|category". Sounds play
    /// at their category's volume; one song at a time loops at the song volume.
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// One line of the bank; cues that name the same wave file share one SoundEffect.
        /// </summary>
        class Cue
        {
            public SoundEffect wave;
            public string category;
        }

        /// <summary>
        /// A started instance, kept with its cue name and category so stop, pause and volume calls
        /// can find it.
        /// </summary>
        class Playing
        {
            public string name;
            public string category;
            public SoundEffectInstance instance;
        }

        readonly Dictionary<string, Cue> cues = new Dictionary<string, Cue>();
        internal readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
        /// <summary>
        /// A sound that has stopped stays here until the next Update, but IsSoundPlaying still
        /// reports it as not playing.
        /// </summary>
        readonly List<Playing> sounds = new List<Playing>();
        Playing song;
        /// <summary>
        /// Kept so the next PlaySong starts at this volume.
        /// </summary>
        internal float songVolume = 1f;

        /// <summary>
        /// Reads the sound bank "name" in the content folder "folder" and loads its waves.
        /// </summary>
        public void XACTProject(string folder, string name)
        {
            // Bank and wave paths are relative to the content root.
            string dir = Path.Combine(GameManager.content.RootDirectory, folder);
            Dictionary<string, SoundEffect> waves = new Dictionary<string, SoundEffect>();
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(Path.Combine(dir, name + ".txt"))))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split('|');
                    // Lines with fewer than three fields, such as blank ones, are skipped, and any
                    // extra fields are ignored.
                    if (parts.Length < 3)
                        continue;
                    // Each wave file is opened only once: two cues naming the same file get the
                    // same SoundEffect.
                    if (!waves.ContainsKey(parts[1]))
                        using (Stream stream = TitleContainer.OpenStream(Path.Combine(dir, parts[1])))
                            waves[parts[1]] = SoundEffect.FromStream(stream);
                    // A later line with the same cue name replaces the earlier cue.
                    cues[parts[0]] = new Cue { wave = waves[parts[1]], category = parts[2] };
                    // A new category starts at full volume, and a volume already set is left as it
                    // is.
                    if (!categoryVolumes.ContainsKey(parts[2]))
                        categoryVolumes[parts[2]] = 1f;
                }
            }
        }

        public void Update()
        {
            // Paused instances are kept so ResumeAllSounds can still reach them.
            sounds.RemoveAll(s => s.instance.State == SoundState.Stopped);
        }

        public void PlaySound(string name)
        {
            Playing sound = Start(name, false);
            // This lookup always succeeds, because XACTProject registers the category of every
            // cue.
            sound.instance.Volume = categoryVolumes[sound.category];
            sounds.Add(sound);
        }

        Playing Start(string name, bool loop)
        {
            // An unknown cue name throws KeyNotFoundException.
            Cue cue = cues[name];
            Playing playing = new Playing { name = name, category = cue.category, instance = cue.wave.CreateInstance() };
            playing.instance.IsLooped = loop;
            playing.instance.Play();
            return playing;
        }

        public bool IsSoundPlaying(string name)
        {
            return sounds.Exists(s => s.name == name && s.instance.State == SoundState.Playing);
        }

        public void StopSound(string name)
        {
            StopSound(name, true);
        }

        public void StopSound(string name, bool immediate)
        {
            foreach (Playing sound in sounds.FindAll(s => s.name == name))
                sound.instance.Stop(immediate);
        }

        public void StopAllSounds(bool immediate)
        {
            // The song is stopped but stays in its slot, so IsSongPlaying returns false until
            // another song starts.
            foreach (Playing sound in sounds)
                sound.instance.Stop(immediate);
            if (song != null)
                song.instance.Stop(immediate);
        }

        public void PauseAllSounds()
        {
            foreach (Playing sound in sounds)
                if (sound.instance.State == SoundState.Playing)
                    sound.instance.Pause();
        }

        public void ResumeAllSounds()
        {
            foreach (Playing sound in sounds)
                if (sound.instance.State == SoundState.Paused)
                    sound.instance.Resume();
        }

        public void SoundVolumeAll(string category, float volume)
        {
            // Stored for sounds started later; a category that no bank used is simply added.
            categoryVolumes[category] = volume;
            foreach (Playing sound in sounds)
                if (sound.category == category)
                    sound.instance.Volume = volume;
        }

        /// <summary>
        /// Starts a song looping in place of the one playing.
        /// </summary>
        public void PlaySong(string name)
        {
            // Stop() without an argument stops the old song at once.
            if (song != null)
                song.instance.Stop();
            song = Start(name, true);
            song.instance.Volume = songVolume;
        }

        public bool IsSongPlaying(string name)
        {
            return song != null && song.name == name && song.instance.State == SoundState.Playing;
        }

        public void PauseSong()
        {
            if (song != null && song.instance.State == SoundState.Playing)
                song.instance.Pause();
        }

        public void ResumeSong()
        {
            if (song != null && song.instance.State == SoundState.Paused)
                song.instance.Resume();
        }

        public void SongVolume(float volume)
        {
            songVolume = volume;
            if (song != null)
                song.instance.Volume = volume;
        }
    }
}
