using System;
using System.Threading.Tasks;

namespace TubecastUI
{
    /// <summary>
    /// Abstract class that defines common video recorder specific capabilities
    /// </summary>
    public abstract class VideoRecorderCore
    {
        #region Abstract events
        /// <summary>
        /// An event raised when capture error occurs
        /// </summary>
        public abstract event EventHandler<GeneralErrorEventArgs> CaptureFailed;
        #endregion

        #region Abstract methods
        /// <summary>
        /// Initialize video recorder
        /// </summary>
        public abstract Task InitializeVideoRecorderAsync();

        /// <summary>
        /// Initialize file sink
        /// </summary>
        public abstract Task InitializeFileSinkAsync();

        /// <summary>
        /// Initialize player file stream
        /// </summary>
        public abstract Task InitializePlayerFileStreamAsync();
        #endregion

        #region Abstract properties
        /// <summary>
        /// Video source
        /// </summary>
        public abstract object VideoSource { get; }

        /// <summary>
        /// Video capture device
        /// </summary>
        public abstract object VideoCaptureDevice { get; }

        /// <summary>
        /// Player video file stream
        /// </summary>
        public abstract object VideoFileStream { get; }

        /// <summary>
        /// Check if video source is started or not
        /// </summary>
        public abstract bool IsVideoSourceStarted { get; }

        /// <summary>
        /// Check if video source is stopped or not
        /// </summary>
        public abstract bool IsVideoSourceStopped { get; }
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Start the video source
        /// </summary>
        public abstract Task StartVideoSourceAsync();

        /// <summary>
        /// Stop the video source
        /// </summary>
        public abstract Task StopVideoSourceAsync();

        /// <summary>
        /// Start video capture and recording
        /// </summary>
        public abstract Task StartVideoRecordingAsync();

        /// <summary>
        /// Stop video capture and recording
        /// </summary>
        public abstract Task StopVideoRecordingAsync();

        /// <summary>
        /// Dispose file sink
        /// </summary>
        public abstract void DisposeFileSink();

        /// <summary>
        /// Dispose video player
        /// </summary>
        public abstract void DisposeVideoPlayer();

        /// <summary>
        /// Dispose video recorder
        /// </summary>
        public abstract void DisposeVideoRecorder();
        #endregion

        // Static instance to make the class singleton.
        public static VideoRecorderCore Instance { get; set; }
    }

    /// <summary>
    /// Class defining general event args - error message
    /// </summary>
    public class GeneralErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The message is stored exactly as passed, with no check or default. A null or empty
        /// string is kept, so code that raises or handles CaptureFailed should allow for either
        /// value instead of assuming text is present.
        /// </summary>
        public GeneralErrorEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The setter is public, and raising a multicast event hands the same args object to every
        /// CaptureFailed handler in turn. A handler that reassigns the message therefore changes
        /// what every later handler reads for that failure.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
