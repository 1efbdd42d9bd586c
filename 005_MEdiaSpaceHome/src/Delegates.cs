using System.Windows.Forms;
using System.ComponentModel;

namespace MEdiaSpaceHome
{
  /// <summary>
  /// Delegate for making thread-safe control calls.
  /// </summary>
  /// <param name="control">Control on which to call method.</param>
  /// <param name="method">Method to call.</param>
  /// <param name="parameters">Parameters of the method.</param>
  public delegate void ThreadSafeControlCallDelegate(Control control, string method, object[] parameters);

  /// <summary>
  /// Delegate for making thread-safe component calls.
  /// </summary>
  /// <param name="control">Control on which to call method.</param>
  /// <param name="method">Method to call.</param>
  /// <param name="parameters">Parameters of the method.</param>
  public delegate void ThreadSafeComponentCallDelegate(Component control, string method, object[] parameters);
}
