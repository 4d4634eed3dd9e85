/*
 * Serializable login data with attribute-only XML. The password is stored only in encrypted form,
 * in SafePassword.
 */
using System;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.WindowSettings
{
    [Serializable]
    public class SavedLoginData
    {
        [XmlAttribute]
        public bool AutoLogin { get; set; }
        [XmlIgnore]
        public string Password
        {
            // Password is not serialized; reading it decrypts SafePassword, and a null
            // SafePassword reads as an empty string.
            get => SafePassword == null ? string.Empty : Permissions.PermissionManager.DecryptSafeStorePassword(SafePassword);
            set => SafePassword = Permissions.PermissionManager.EncryptSafeStorePassword(value);
        }
        [XmlAttribute]
        public string SafePassword { get; set; }
        [XmlAttribute]
        public bool SavePassword { get; set; }
        [XmlAttribute]
        public string UserName { get; set; }
    }
}
