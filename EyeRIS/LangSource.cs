namespace EyeRIS
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    #endregion

    public static class LangSource
    {
        #region Fields and Constants

        /// <summary>
        /// Captured once when the class loads. Later changes to the thread's UI culture are not
        /// seen.
        /// </summary>
        public static readonly CultureInfo Culture = CultureInfo.CurrentUICulture;
        private static readonly ResourceManager ResMan = new ResourceManager("EyeRIS.Lang", Assembly.GetExecutingAssembly());

        #endregion

        #region Public Methods and Operators

        // This is a helper function that retrieves a string from a resource table based on a string key.
        public static string Get(string key)
        {
            string s;
            try
            {
                // A missing key gives null. Only a thrown lookup error, such as a missing resource
                // set, becomes an empty string.
                s = ResMan.GetString(key, Culture);
            }
            catch (Exception)
            {
                s = string.Empty;
            }

            return s;
        }

        #endregion
    }
}
