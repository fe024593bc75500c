/*
 * Persists app preferences through Plugin.Settings, reading CrossSettings.Current on every access.
 * Each static property reads its key with a fallback default and writes with AddOrUpdateValue
 * under a key that matches the property name, so renaming a key strands values saved under the old
 * one. Nothing is cached, so every get goes back to the store. WeekOneShoppingList keeps a
 * WeeklyCheckList as an XML string through the private XmlSerializer helpers, so each get returns
 * a fresh object and changes to it are kept only once it is assigned back.
 */
using System;
using System.Collections.Generic;
using ZenvoTro.Model;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Xml.Serialization;
using System.IO;

namespace ZenvoTro.Helpers
{
    public static class Settings
    {
        static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        public static string BackgroundColor
        {
            // Colours are kept as strings, and this default applies until a value is stored.
            get { return AppSettings.GetValueOrDefault("BackgroundColor", "BEDEE8"); }
            set
            {
                AppSettings.AddOrUpdateValue("BackgroundColor", value);
            }
        }

        public static string FrontColour
        {
            get { return AppSettings.GetValueOrDefault("FrontColour", "251D57"); }
            set
            {
                AppSettings.AddOrUpdateValue("FrontColour", value);
            }
        }

        public static int Height
        {
            // Reads 0 until a value has been stored, and Weight behaves the same way.
            get { return AppSettings.GetValueOrDefault<int>("Height", default(int)); }
            set
            {
                AppSettings.AddOrUpdateValue("Height", value);
            }
        }

        public static int Weight
        {
            get { return AppSettings.GetValueOrDefault<int>("Weight", default(int)); }
            set
            {
                AppSettings.AddOrUpdateValue("Weight", value);
            }
        }

        public static bool BulletProofCoffee
        {
            // Unlike CompletedSetup and CreatedRecipes, this flag reads true until it is stored as
            // false.
            get { return AppSettings.GetValueOrDefault<bool>("BulletProofCoffee", true); }
            set
            {
                AppSettings.AddOrUpdateValue("BulletProofCoffee", value);
            }
        }

        public static bool CompletedSetup
        {
            get { return AppSettings.GetValueOrDefault<bool>("CompletedSetup", false); }
            set
            {
                AppSettings.AddOrUpdateValue("CompletedSetup", value);
            }
        }

        public static bool CreatedRecipes
        {
            get { return AppSettings.GetValueOrDefault<bool>("CreatedRecipes", false); }
            set
            {
                AppSettings.AddOrUpdateValue("CreatedRecipes", value);
            }
        }

        public static string MailchimpListMembersUrl
        {
            get { return AppSettings.GetValueOrDefault("MailchimpListMembersUrl", "https://us14.api.mailchimp.com/3.0/lists/YOUR_LIST_ID/members"); }
            set
            {
                AppSettings.AddOrUpdateValue("MailchimpListMembersUrl", value);
            }
        }

        public static string DietSiteApiBase
        {
            get { return AppSettings.GetValueOrDefault("DietSiteApiBase", "http://www.dietsite.example/api.php"); }
            set
            {
                AppSettings.AddOrUpdateValue("DietSiteApiBase", value);
            }
        }

        private static T DeSerializeObject<T>(string s) where T : class
        {
            var serializer = new XmlSerializer(typeof(T));
            var reader = new StringReader(s);
            return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        /// The serializer is built from T rather than from the runtime type of o, so o has to be a
        /// T for Serialize to succeed.
        /// </summary>
        private static string SerializeObject<T>(Object o) where T : class
        {

            XmlSerializer xsSubmit = new XmlSerializer(typeof(T));
            var xml = string.Empty;
            using (StringWriter sww = new StringWriter())
            {
                xsSubmit.Serialize(sww, o);
                // The text is read before the using block disposes the writer.
                xml = sww.ToString();
            }

            return xml;
        }

        public static WeeklyCheckList WeekOneShoppingList
        {
            get {
                return DeSerializeObject<WeeklyCheckList>(AppSettings.GetValueOrDefault("WeekOneShoppingList", ""));
            }
            set
            {
                // The whole object is stored as one XML string under a single key, so no single
                // field can be updated on its own.
                AppSettings.AddOrUpdateValue("WeekOneShoppingList", SerializeObject<WeeklyCheckList>(value));
            }
        }
    }

}
