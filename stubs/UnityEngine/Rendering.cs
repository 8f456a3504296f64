// Stand-in for Unity's rendering, animation and audio components. Nothing is drawn and no sound
// device is used: each component keeps the state that the scripts set, and what it was asked to play.
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine {
    public class Renderer : Component {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer {
    }

    public class TrailRenderer : Renderer {
    }

    public class TextMesh : Component {
        public string text = "";
        public int fontSize = 14;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class ParticleSystem : Component {
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    /// <summary>Plays named clips; a clip plays for one plain clip length of scaled time.</summary>
    public class Animation : Component {
        /// <summary>
        /// Every clip lasts this one second of Time.time here, so IsPlaying turns false after it;
        /// Unity uses each clip's own length.
        /// </summary>
        public const float clipLength = 1f;
        public List<string> played = new List<string>();
        private string playing;
        private float endsAt;

        public void Play(string clip) {
            playing = clip;
            endsAt = Time.time + clipLength;
            played.Add(clip);
        }

        public bool IsPlaying(string clip) {
            return (playing == clip) && (Time.time < endsAt);
        }
    }

    public class Animator : Component {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) {
            bools[name] = value;
        }

        public bool GetBool(string name) {
            return bools.GetValueOrDefault(name);
        }
    }

    public class AudioClip : Object {
        public AudioClip(string name) {
            this.name = name;
        }
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;
        public List<string> played = new List<string>();

        public void Play() {
            isPlaying = true;
            played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot) {
            played.Add(oneShot.name);
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public enum TextureFormat {
        RGB24
    }

    /// <summary>An RGB texture; the stand-in screen it reads is blank (black).</summary>
    public class Texture2D : Object {
        private int width;
        private int height;
        private byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY) {
            System.Array.Clear(pixels);
        }

        /// <summary>
        /// Apply does nothing here, where Unity uploads the pixels to the GPU; EncodeToPNG reads
        /// the byte array directly.
        /// </summary>
        public void Apply() {
        }

        public byte[] EncodeToPNG() {
            MemoryStream png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }
}
