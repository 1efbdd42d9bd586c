using System;
using System.IO;

namespace MEdiaSpaceHome {
  /// <summary>
  /// One file sent from one home to another through the office's repeater. The sender offers the
  /// file under a path of its own ("request"); a receiver answers "accept" or "cancel"; on accept
  /// the sender sends the file in "data" pieces, each with its offset, and then "done".
  /// </summary>
  public class FileTransfer : IDisposable {
    private const int CHUNK_SIZE = 32768;

    public event TransferProgressHandler Progress;
    public event TransferEndedHandler Ended;

    private HomeConnection conn;
    private string path;
    private FileInfo file;
    private bool receiving;
    private FileStream stream = null;

    /// <summary>
    /// Sends a file, offering it under a new path beneath the prefix.
    /// </summary>
    public FileTransfer(HomeConnection conn, string prefix, FileInfo file) {
      this.conn = conn;
      this.path = prefix + Guid.NewGuid().ToString("N") + "/" + file.Name;
      this.file = file;
      this.receiving = false;
      this.conn.HomePacketReceived += new HomePacketHandler(conn_HomePacketReceived);
    }

    /// <summary>
    /// Receives the file offered under the path into the folder.
    /// </summary>
    public FileTransfer(HomeConnection conn, string path, DirectoryInfo folder) {
      this.conn = conn;
      this.path = path;
      this.file = new FileInfo(Path.Combine(folder.FullName, Path.GetFileName(path)));
      this.receiving = true;
      this.conn.HomePacketReceived += new HomePacketHandler(conn_HomePacketReceived);
    }

    public string FileName {
      get { return this.file.Name; }
    }

    public void Offer() {
      this.conn.SendHomePacket(this.path, "request", this.file.Length);
    }

    public void Accept() {
      this.file.Directory.Create();
      this.stream = this.file.Create();
      this.conn.SendHomePacket(this.path, "accept");
    }

    public void Decline() {
      this.conn.CancelTransferRequest(this.path, "The file was declined.");
    }

    public void Dispose() {
      this.conn.HomePacketReceived -= new HomePacketHandler(conn_HomePacketReceived);
      if (this.stream != null) this.stream.Close();
      this.stream = null;
    }

    private void conn_HomePacketReceived(string key, object[] values) {
      if (key != this.path) return;
      string kind = (string)values[1];
      if (kind == "cancel") {
        End((string)values[2]);
      } else if (kind == "accept" && !this.receiving) {
        SendFile();
      } else if (kind == "data" && this.stream != null) {
        long offset = (long)values[2];
        byte[] data = (byte[])values[3];
        this.stream.Position = offset;
        this.stream.Write(data, 0, data.Length);
        if (Progress != null) Progress(offset + data.Length, (long)values[4]);
      } else if (kind == "done" && this.stream != null) {
        this.stream.Close();
        this.stream = null;
        End(null);
      }
    }

    private void SendFile() {
      long length = this.file.Length;
      using (FileStream input = this.file.OpenRead()) {
        byte[] buffer = new byte[CHUNK_SIZE];
        int count;
        for (long offset = 0; (count = input.Read(buffer, 0, CHUNK_SIZE)) > 0; offset += count) {
          byte[] data = new byte[count];
          Array.Copy(buffer, data, count);
          this.conn.SendHomePacket(this.path, "data", offset, data, length);
          if (Progress != null) Progress(offset + count, length);
        }
      }
      this.conn.SendHomePacket(this.path, "done");
      End(null);
    }

    private void End(string message) {
      Dispose();
      if (Ended != null) Ended(message);
    }
  }
}
