/*
 * A serializable base for item setups, and a generic holder that keeps one typed setup.
 */
using System;

namespace GarnoNo.Economy
{
    [Serializable]
    public class UpgradeableItemSetup
    {
    }

    [Serializable]
    public class UpgradeableItem<T> where T : UpgradeableItemSetup
    {
        public T Setup;
    }
}
