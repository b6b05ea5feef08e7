// Stand-in for the DevExpress skin support (DevExpress.Skins, DevExpress.UserSkins and
// DevExpress.LookAndFeel): only what the program calls. Skins change nothing on screen here; a
// skin is known by the name of a public class in DevExpress.UserSkins of a registered assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();

        public static bool FormSkinsEnabled { get; private set; }

        readonly HashSet<string> skins = new HashSet<string>();

        public static void EnableFormSkins()
        {
            FormSkinsEnabled = true;
        }

        /// <summary>
        /// Every public class of the assembly in namespace DevExpress.UserSkins brings the skin
        /// of its name.
        /// </summary>
        public void RegisterAssembly(Assembly assembly)
        {
            foreach (Type t in assembly.GetExportedTypes().Where(t => t.Namespace == "DevExpress.UserSkins"))
                skins.Add(t.Name);
        }

        public bool IsRegistered(string name)
        {
            return skins.Contains(name);
        }
    }
}

namespace DevExpress.UserSkins
{
    /// <summary>The program's own skin; registering this assembly brings it.</summary>
    public class PitScanSkin
    {
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public string SkinName { get; private set; }

        /// <summary>Refuses a skin that no registered assembly brought.</summary>
        public void SetSkinStyle(string skinName)
        {
            if (!DevExpress.Skins.SkinManager.Default.IsRegistered(skinName))
                throw new ArgumentException("Nieznana skórka: " + skinName);
            SkinName = skinName;
        }
    }
}
