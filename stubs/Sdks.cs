// Stand-ins for the Facebook, Firebase and Tenjin SDKs, the store's billing and the haptics device: no services here, plain state and host output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Unlike the Facebook SDK, which finishes initialising later, this stub sets IsInitialized
        /// and calls onInitComplete at once, and never calls onHideUnity.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook app activated");
        }
    }
}

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Always Available at once, with none of the device check that the Firebase SDK makes.
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.RemoteConfig
{
    /// <summary>Remote config with no server: every value is the default that was set (0 when none).</summary>
    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            lock (defaults)
            {
                defaults.Clear();
                foreach (var pair in values)
                {
                    defaults[pair.Key] = pair.Value;
                }
            }
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            // Fetches nothing and ignores cacheExpiration.
            return Task.CompletedTask;
        }

        /// <summary>Nothing was fetched, so nothing is activated.</summary>
        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            lock (defaults)
            {
                return new ConfigValue(defaults.TryGetValue(key, out var value) ? value : null);
            }
        }
    }

    public struct ConfigValue
    {
        private readonly object value;

        public ConfigValue(object value)
        {
            this.value = value;
        }

        public double DoubleValue => value == null ? 0d : Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }
}

public class BaseTenjin
{
    public void Connect()
    {
        Debug.Log("Tenjin connected");
    }
}

public static class Tenjin
{
    private static readonly BaseTenjin instance = new BaseTenjin();

    /// <summary>
    /// The apiKey is ignored; every call gets the same instance.
    /// </summary>
    public static BaseTenjin getInstance(string apiKey)
    {
        return instance;
    }
}

/// <summary>The store: nothing is owned unless a test calls SetOwned.</summary>
public static class Billing
{
    private static readonly List<string> owned = new List<string>();

    public static bool IsOwned(string productId)
    {
        return owned.Contains(productId);
    }

    public static void SetOwned(string productId)
    {
        if (!owned.Contains(productId))
        {
            owned.Add(productId);
        }
    }

    /// <summary>No payment can be made here: the store answers not bought.</summary>
    public static bool Purchase(string productId)
    {
        return false;
    }

    public static List<string> RestorePurchases()
    {
        return new List<string>(owned);
    }
}

public static class HapticDevice
{
    public static void Play(string type)
    {
        Engine.Output("haptic " + type);
    }
}
