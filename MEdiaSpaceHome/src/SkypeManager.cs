using System;

using MEdiaSpaceCore;

namespace MEdiaSpaceHome {
  /// <summary>
  /// The home's Skype calls: Core's audio wrapper under the names the home window uses.
  /// </summary>
  public class SkypeManager : AudioWrapper, IDisposable {
    public SkypeManager(string targetUsername) : base(targetUsername) {
    }

    public string CurrentUsername {
      get { return CurrentHandle(); }
    }

    public string TargetUsername {
      get { return TargetHandle; }
      set { TargetHandle = value; }
    }

    public bool IsAvailable {
      get { return CurrentHandle() != null; }
    }

    public void Dispose() {
      // the Skype object is shared and outlives this manager: nothing is held here
    }
  }
}
