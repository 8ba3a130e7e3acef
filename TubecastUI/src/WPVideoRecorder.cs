/*
 * Records video from the back camera into a local file and reopens that file for playback,
 * implementing the abstract members of VideoRecorderCore. InitializeVideoRecorderAsync opens the
 * device and must run first. StartVideoRecordingAsync creates a fresh file, opens a read/write
 * stream on it and records into it. StopVideoRecordingAsync stops recording and closes that
 * stream, after which InitializePlayerFileStreamAsync reopens the same file name read-only. The
 * started flag is bookkeeping only, and toggling it never touches the camera; device failures are
 * re-raised as CaptureFailed with the error code as text.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Resources;
using Windows.Phone.Media.Capture;
using Windows.Storage;
using Windows.Storage.Streams;
using System.IO.IsolatedStorage;
using System.IO;

namespace TubecastUI
{
    public class WPVideoRecorder : VideoRecorderCore
    {
        /// <summary>
        /// One file name shared by the recording sink and the playback stream.
        /// </summary>
        String _isoVideoFileName = SL2RT.StringX._(new ushort[] { 67, 69, 109, 101, 118, 225, 77, 111, 226, 105, 101, 46, 107, 114, 52 });

        //Below is the implementation of the abstract members of VideoRecorderCore and its supporting members.

        AudioVideoCaptureDevice _videoCaptureDevice;    // ie. VideoCaptureDevice
        IsolatedStorageFileStream _isoVideoFile;        // ie. VideoFileStream
        /// <summary>
        /// Stream the device records into; it is opened for each recording and disposed in
        /// DisposeFileSink.
        /// </summary>
        IRandomAccessStream _videoFileStream;
        StorageFile sfVideoFile;
        bool _isStarted = false;                        // ie. IsVideoSourceStarted

        public override async Task InitializeVideoRecorderAsync()
        {
            CameraSensorLocation sensorLocation = CameraSensorLocation.Back;
            var availableSizes = AudioVideoCaptureDevice.GetAvailableCaptureResolutions(sensorLocation);
            // Uses the first resolution the back camera reports.
            var captureSize = availableSizes[0];
            _videoCaptureDevice = await AudioVideoCaptureDevice.OpenAsync(sensorLocation, captureSize);
            _videoCaptureDevice.RecordingFailed += OnCaptureFailed;
        }

        public override async Task InitializeFileSinkAsync()
        {
            StorageFolder local = Windows.Storage.ApplicationData.Current.LocalFolder;
            // ReplaceExisting makes each recording overwrite the previous file, so any playback
            // stream on it must be closed first through DisposeVideoPlayer.
            sfVideoFile = await local.CreateFileAsync(_isoVideoFileName, CreationCollisionOption.ReplaceExisting);
        }

        public override async Task InitializePlayerFileStreamAsync()
        {
            // Opened read-only on the recorded file name for playback; returned through
            // VideoFileStream.
            _isoVideoFile = new IsolatedStorageFileStream(_isoVideoFileName, FileMode.Open, FileAccess.Read, IsolatedStorageFile.GetUserStoreForApplication());
        }

        /// <summary>
        /// Only sets the flag; the capture device itself is not started or stopped here.
        /// </summary>
        public override Task StartVideoSourceAsync()
        {
            _isStarted = true;
            return Task.FromResult(0);
        }

        public override Task StopVideoSourceAsync()
        {
            _isStarted = false;
            return Task.FromResult(0);
        }

        /// <summary>
        /// Returns the same device object as VideoCaptureDevice.
        /// </summary>
        public override object VideoSource
        {
            get
            {
                return _videoCaptureDevice;
            }
        }

        public override object VideoCaptureDevice
        {
            get
            {
                return _videoCaptureDevice;
            }
        }

        public override object VideoFileStream
        {
            get
            {
                return _isoVideoFile;
            }
        }

        public override bool IsVideoSourceStarted
        {
            get
            {
                return _isStarted;
            }
        }

        public override bool IsVideoSourceStopped
        {
            get
            {
                return !_isStarted;
            }
        }


        public override event EventHandler<GeneralErrorEventArgs> CaptureFailed;
        /// <summary>
        /// The sender passed on is the capture device, not this recorder.
        /// </summary>
        private void OnCaptureFailed(object sender, CaptureFailedEventArgs e)
        {
            if (this.CaptureFailed != null)
            {
                GeneralErrorEventArgs args = new GeneralErrorEventArgs(e.ErrorCode.ToString());
                this.CaptureFailed(sender, args);
            }
        }


        public override async Task StartVideoRecordingAsync()
        {
            // Because the source methods only toggle the flag, this step and the later restart
            // just reset the flag around creating the new file.
            if (VideoCaptureDevice != null && IsVideoSourceStarted)
            {
                await StopVideoSourceAsync();
            }

            // Must come before OpenAsync, because DisposeFileSink clears sfVideoFile after every
            // recording.
            await InitializeFileSinkAsync();

            if (VideoCaptureDevice != null && IsVideoSourceStopped)
            {
                await StartVideoSourceAsync();
            }

            _videoFileStream = await sfVideoFile.OpenAsync(FileAccessMode.ReadWrite);
            await _videoCaptureDevice.StartRecordingToStreamAsync(_videoFileStream);
        }

        public override async Task StopVideoRecordingAsync()
        {
            // Recording is stopped before the stream is disposed, so the device is done writing to
            // it.
            await _videoCaptureDevice.StopRecordingAsync();
            await StopVideoSourceAsync();
            DisposeFileSink();
        }

        public override void DisposeFileSink()
        {
            _videoFileStream.Dispose();
            // Cleared so the next recording has to create a new file through
            // InitializeFileSinkAsync.
            sfVideoFile = null;
        }

        /// <summary>
        /// Closes the playback stream, so the recorded file can be replaced.
        /// </summary>
        public override void DisposeVideoPlayer()
        {
            if (_isoVideoFile != null)
            {
                _isoVideoFile.Dispose();
            }
            _isoVideoFile = null;
        }

        public override void DisposeVideoRecorder()
        {
            if (_videoCaptureDevice != null)
            {
                // The handler is detached before disposal so the released device holds no
                // reference back to this recorder.
                _videoCaptureDevice.RecordingFailed -= OnCaptureFailed;
                _videoCaptureDevice.Dispose();
            }
            _videoCaptureDevice = null;
        }
    }
}
