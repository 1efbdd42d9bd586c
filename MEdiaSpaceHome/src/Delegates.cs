using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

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

  public delegate void DisconnectedHandler(bool expected);
  public delegate void ChatUpdatedHandler(string sender, string message);
  public delegate void SkypeUserUpdatedHandler(string username);
  public delegate void FileTransferRequestedHandler(string path);
  public delegate void DoorAvailableChangedHandler(bool isavailable);
  public delegate void DoorStatusChangedHandler(bool? status);
  public delegate void TriggerHandler(bool istriggered);
  public delegate void PhoneLockedHandler(string user, bool locked);
  public delegate void FrameReceivedHandler(object sender, Bitmap frame);
  public delegate void TransferProgressHandler(long done, long length);
  public delegate void TransferEndedHandler(string message);
  internal delegate void HomePacketHandler(string key, object[] values);
  internal delegate void VideoMessageHandler(object message);
}
