/*
 * Plays fixed notification sounds through static methods backed by one instance created with the
 * type. The constructor loads six named resource streams once, and each Play method replays its
 * own stream from the start.
 */
using System.Media;
using System.IO.Compression;
using System.IO;

namespace ButtonInterface
{
	public class Sounds
	{
		private static Sounds m_Instance = new Sounds();
		private Stream m_Error;
		private Stream m_Inserted;
		private Stream m_Removed;
		private Stream m_DownloadComplete;
		private Stream m_Attention;
		private Stream m_JobsDone;


		protected Sounds()
		{
			m_Error = ButtonInterface.Properties.Resources.ResourceManager.GetStream("Error");
			m_Inserted = ButtonInterface.Properties.Resources.ResourceManager.GetStream("Insert");
			m_Removed = ButtonInterface.Properties.Resources.ResourceManager.GetStream("Disconnect");
			m_DownloadComplete = ButtonInterface.Properties.Resources.ResourceManager.GetStream("DownloadComplete");
			m_Attention = ButtonInterface.Properties.Resources.ResourceManager.GetStream("Attention");
			m_JobsDone = ButtonInterface.Properties.Resources.ResourceManager.GetStream("JobsDone");
		}

		public static void PlayError()
		{
			Play(m_Instance.m_Error);
		}

		public static void PlayInserted()
		{
			Play(m_Instance.m_Inserted);
		}

		public static void PlayRemoved()
		{
			Play(m_Instance.m_Removed);
		}

		public static void PlayDownloadComplete()
		{
			Play(m_Instance.m_DownloadComplete);
		}

		public static void PlayAttention()
		{
			Play(m_Instance.m_Attention);
		}

		public static void PlayJobsDone()
		{
			Play(m_Instance.m_JobsDone);
		}

		/// <summary>
		/// The rewind is needed because a stream that has already been played sits at its end;
		/// SoundPlayer.Play then plays the sound asynchronously and returns at once.
		/// </summary>
		protected static void Play(Stream s)
		{
			s.Seek(0, SeekOrigin.Begin);
			new SoundPlayer(s).Play();
		}
	}
}
