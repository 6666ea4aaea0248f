// Stand-in for UnityEngine.Microphone: records without end from what the host feeds (a 16-bit PCM WAV, looped, or silence); the position counts samples by game time.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Microphone
    {
        static float[] s_Fed;
        static int s_FedRate;
        static Dictionary<string, KeyValuePair<AudioClip, float>> s_Recording = new Dictionary<string, KeyValuePair<AudioClip, float>>();

        // Host: the microphone hears this WAV file, looped; null is silence.
        public static void Feed(string wavPath)
        {
            if (wavPath == null)
            {
                s_Fed = null;
                return;
            }
            byte[] bytes = File.ReadAllBytes(wavPath);
            int channels = 1;
            int rate = 44100;
            int bits = 16;
            int pos = 12;
            while (pos + 8 <= bytes.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(bytes, pos, 4);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(bytes, pos + 10);
                    rate = BitConverter.ToInt32(bytes, pos + 12);
                    bits = BitConverter.ToInt16(bytes, pos + 22);
                }
                else if (id == "data")
                {
                    if (bits != 16)
                    {
                        throw new InvalidDataException("Microphone.Feed needs 16-bit PCM: " + wavPath);
                    }
                    size = Math.Min(size, bytes.Length - pos - 8);
                    int frames = size / (2 * channels);
                    float[] samples = new float[frames];
                    for (int i = 0; i < frames; i++)
                    {
                        samples[i] = BitConverter.ToInt16(bytes, pos + 8 + i * 2 * channels) / 32768f;
                    }
                    s_Fed = samples.Length > 0 ? samples : null;
                    s_FedRate = rate;
                    return;
                }
                pos += 8 + size + (size & 1);
            }
            throw new InvalidDataException("No WAV data in " + wavPath);
        }

        internal static void Clear()
        {
            s_Fed = null;
            s_Recording.Clear();
        }

        static string Key(string deviceName)
        {
            return string.IsNullOrEmpty(deviceName) ? "" : deviceName;
        }

        /// <summary>
        /// The loop argument is ignored, so the recording never ends on its own. Unity stops a
        /// non-looping recording once the clip is full.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            AudioClip clip = new AudioClip();
            clip.name = "Microphone";
            clip.m_Microphone = true;
            clip.frequency = frequency;
            clip.samples = lengthSec * frequency;
            s_Recording[Key(deviceName)] = new KeyValuePair<AudioClip, float>(clip, Time.realtimeSinceStartup);
            return clip;
        }

        public static void End(string deviceName)
        {
            s_Recording.Remove(Key(deviceName));
        }

        public static bool IsRecording(string deviceName)
        {
            return s_Recording.ContainsKey(Key(deviceName));
        }

        public static int GetPosition(string deviceName)
        {
            KeyValuePair<AudioClip, float> rec;
            if (!s_Recording.TryGetValue(Key(deviceName), out rec))
            {
                return 0;
            }
            AudioClip clip = rec.Key;
            long recorded = 1 + (long)((Time.realtimeSinceStartup - rec.Value) * clip.frequency);
            return (int)(recorded % clip.samples);
        }

        // Fills data with the fed samples at the clip's indices offset.., wrapping around the clip.
        internal static void Read(AudioClip clip, float[] data, int offset)
        {
            float[] fed = s_Fed;
            for (int i = 0; i < data.Length; i++)
            {
                if (fed == null)
                {
                    data[i] = 0f;
                    continue;
                }
                long index = ((long)offset + i) % clip.samples;
                if (index < 0)
                {
                    index += clip.samples;
                }
                data[i] = fed[(int)(index * s_FedRate / clip.frequency % fed.Length)];
            }
        }
    }
}
