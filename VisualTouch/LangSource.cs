/*
 * Looks up localized strings from the VisualTouch.Lang resources in this assembly, using the UI
 * culture captured when the class is first used; any lookup that throws yields an empty string.
 */
namespace VisualTouch
{
  using System;
  using System.Globalization;
  using System.Resources;
  using System.Reflection;

  public static class LangSource
  {
    public static readonly CultureInfo Culture = CultureInfo.CurrentUICulture;
    private static readonly ResourceManager ResMan = new ResourceManager("VisualTouch.Lang",
      Assembly.GetExecutingAssembly());

    public static string Get(string key)
    {
      try
      {
        return ResMan.GetString(key, Culture);
      }
      catch (Exception)
      {
        return string.Empty;
      }
    }
  }
}
