namespace MEdiaSpaceHome.Properties {
  internal sealed partial class Settings {
    /// <summary>
    /// Gives every setting its own value once: Mono saves a setting still at its default as an
    /// empty value, which a string setting then reads back.
    /// </summary>
    public Settings() {
      foreach (System.Configuration.SettingsProperty property in this.Properties) {
        this[property.Name] = this[property.Name];
      }
    }
  }
}
