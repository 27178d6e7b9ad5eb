// Plain stand-in for the Unity engine's modules that src/ calls: UI, events, the audio mixer, scene
// management and web requests (Unity is a whole engine and is not rebuilt).
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }

    public class UnityEvent<T0> {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
        public Color color = new Color(0.2f, 0.2f, 0.2f, 1);
    }

    public class InputField : Behaviour {
        public string text = "";
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Setting a new value calls the value-changed listeners.</summary>
    public class Slider : Behaviour {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float current;

        public float value {
            get => current;
            set {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Audio {
    /// <summary>Keeps the values it is set to; no sound is mixed.</summary>
    public class AudioMixer : Object {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
    }

    /// <summary>A loaded scene is swapped in at the end of the frame, by Engine.</summary>
    public static class SceneManager {
        internal static Scene active;
        internal static string pending;
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine.Networking {
    /// <summary>Hands the request on to .NET's HTTP client; it is done when SendWebRequest returns.</summary>
    public class UnityWebRequest {
        private static readonly HttpClient client = new HttpClient();
        private readonly string url;

        private UnityWebRequest(string url) => this.url = url;

        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public static string EscapeURL(string s) => Uri.EscapeDataString(s);

        public UnityWebRequestAsyncOperation SendWebRequest() {
            try {
                HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url));
                if (!response.IsSuccessStatusCode) error = "HTTP " + (int)response.StatusCode;
            } catch (Exception e) {
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
