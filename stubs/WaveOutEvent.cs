// Stand-in for the sound card: machines without winmm.dll (Mono on Linux) have no NAudio output
// device. Compiled in WaveOutEvent's place where the OS is not Windows; it plays like a device,
// pulling the PCM from its provider at the real-time rate, and discards it.
using System;
using System.Threading;
using NAudio.Wave;

namespace StreamPlayer
{
    public class WaveOutEvent : IWavePlayer
    {
        const int PeriodMilliseconds = 100;
        IWaveProvider provider;
        volatile PlaybackState playbackState = PlaybackState.Stopped;

        public PlaybackState PlaybackState => playbackState;
        public float Volume { get; set; } = 1;
        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public void Init(IWaveProvider waveProvider)
        {
            provider = waveProvider;
        }

        public void Play()
        {
            if (playbackState == PlaybackState.Stopped)
            {
                var playbackThread = new Thread(PlaybackThread) { IsBackground = true };
                playbackState = PlaybackState.Playing;
                playbackThread.Start();
            }
            playbackState = PlaybackState.Playing;
        }

        public void Pause()
        {
            if (playbackState == PlaybackState.Playing)
                playbackState = PlaybackState.Paused;
        }

        public void Stop()
        {
            playbackState = PlaybackState.Stopped;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Reads one period of audio each period while playing, as a device consumes it.
        /// </summary>
        void PlaybackThread()
        {
            WaveFormat format = provider.WaveFormat;
            var buffer = new byte[format.ConvertLatencyToByteSize(PeriodMilliseconds)];
            Exception error = null;
            try
            {
                while (playbackState != PlaybackState.Stopped)
                {
                    if (playbackState == PlaybackState.Playing && provider.Read(buffer, 0, buffer.Length) == 0)
                        break;
                    Thread.Sleep(PeriodMilliseconds);
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            playbackState = PlaybackState.Stopped;
            PlaybackStopped?.Invoke(this, new StoppedEventArgs(error));
        }
    }
}
