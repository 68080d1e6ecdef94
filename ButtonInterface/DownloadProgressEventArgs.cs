/*
 * Carries one download progress value; only this assembly can create it.
 */
using System;

namespace ButtonInterface
{
  public class DownloadProgressEventArgs : EventArgs
  {
    public double Progress { get; }

    internal DownloadProgressEventArgs(double dProgress)
    {
      Progress = dProgress;
    }
  }
}
