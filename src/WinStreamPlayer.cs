/*
 * Plays an MP3 stream over HTTP through NAudio. PlayStream, under the lock, sets Buffering and
 * starts two things: a background thread that runs StreamMp3, and a timer that runs CheckBuffer
 * every 250 ms. StreamMp3 reads whole frames through ReadFullyStream and decodes each one with
 * NLayer's MpegFrameDecoder through the FrameBits adapter. The float samples go into a
 * BufferedWaveProvider, which the thread publishes to the shared field after the first frame fixes
 * the format. CheckBuffer starts or resumes a WaveOutEvent on that provider and pauses it as the
 * buffered time rises and falls. StopPlayback clears the shared fields under the same lock, and
 * the thread then ends because the webRequest field no longer holds its own request.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using NAudio.Wave;
using NLayer;
using MpegLayer = NLayer.MpegLayer;
using MpegVersion = NLayer.MpegVersion;

namespace StreamPlayer
{
    /// <summary>
    /// The Windows program's player of an MP3 internet stream. A thread of its own fetches the
    /// stream and decodes its frames into a buffer; the output starts once enough is buffered and
    /// pauses while the buffer runs dry.
    /// </summary>
    public class StreamPlayer
    {
        /// <summary>
        /// Buffering is set only by PlayStream and Paused only by CheckBuffer; from either,
        /// CheckBuffer goes back to Playing once enough audio is buffered.
        /// </summary>
        enum StreamingPlaybackState
        {
            Stopped,
            Playing,
            Buffering,
            Paused
        }

        /// <summary>
        /// Volatile because isPlaying reads it without the lock from other threads; every write
        /// happens inside the sync lock.
        /// </summary>
        volatile StreamingPlaybackState playbackState;
        /// <summary>
        /// Guards the state changes and the three fields below, which the caller's thread, the
        /// timer callback and the reading thread all touch.
        /// </summary>
        readonly object sync = new object();
        /// <summary>
        /// Besides the request to abort, this field marks which reading thread is current:
        /// StreamMp3 keeps reading only while it still holds that thread's own request object.
        /// </summary>
        HttpWebRequest webRequest;
        /// <summary>
        /// Null until the first frame of the current stream is decoded, and again after a stop;
        /// CheckBuffer does nothing while it is null.
        /// </summary>
        BufferedWaveProvider bufferedWaveProvider;
        /// <summary>
        /// Created by the first start of a stream, kept through pauses and resumes, and stopped and
        /// disposed by StopPlayback.
        /// </summary>
        IWavePlayer waveOut;
        Timer bufferTimer;

        public bool isPlaying
        {
            get
            {
                // Buffering and Paused both report false, so this is true only while audio is
                // actually going out.
                return playbackState == StreamingPlaybackState.Playing;
            }
        }

        /// <summary>
        /// A new stream starts only from Stopped; callers stop first.
        /// </summary>
        public void PlayStream(string streamUrl)
        {
            lock (sync)
            {
                if (playbackState != StreamingPlaybackState.Stopped)
                    return;
                // Buffering keeps isPlaying false until CheckBuffer sees more than two seconds of
                // audio.
                playbackState = StreamingPlaybackState.Buffering;
                var request = (HttpWebRequest)WebRequest.Create(streamUrl);
                webRequest = request;
                // The thread gets the local request rather than the field, so it can tell when a
                // stop or a later stream has replaced it. IsBackground keeps it from holding the
                // process open.
                new Thread(() => StreamMp3(request)) { IsBackground = true }.Start();
                // The first check runs after 250 ms and the rest follow every 250 ms on a pool
                // thread.
                bufferTimer = new Timer(CheckBuffer, null, 250, 250);
            }
        }

        public void StopPlayback()
        {
            lock (sync)
            {
                if (playbackState == StreamingPlaybackState.Stopped)
                    return;
                // The timer callback takes the same lock, so a check that was waiting runs after
                // this block and returns on Stopped.
                playbackState = StreamingPlaybackState.Stopped;
                bufferTimer.Dispose();
                // Ends the reading thread, whether it waits for the answer or for data.
                webRequest.Abort();
                // Clearing the field also ends a thread that is sleeping on a full buffer and has
                // no read to abort.
                webRequest = null;
                if (waveOut != null)
                {
                    waveOut.Stop();
                    waveOut.Dispose();
                    waveOut = null;
                }
                // The reading thread keeps its local reference until its loop ends; only the
                // shared field is dropped here.
                bufferedWaveProvider = null;
            }
        }

        /// <summary>
        /// Reads and decodes frames until the stream ends or fails, or another stream takes over.
        /// </summary>
        void StreamMp3(HttpWebRequest request)
        {
            try
            {
                using (var response = request.GetResponse())
                using (var stream = new ReadFullyStream(response.GetResponseStream()))
                {
                    var decoder = new MpegFrameDecoder();
                    // Room for one decoded frame: 1152 samples per channel × 2 channels × 4 bytes
                    // per float = 9216 bytes.
                    var pcm = new byte[1152 * 2 * sizeof(float)];
                    BufferedWaveProvider provider = null;
                    while (webRequest == request)
                    {
                        // Back-pressure: while the free space is under one full frame of output,
                        // the thread waits instead of reading. AddSamples on a full buffer would
                        // throw, and the catch below would end the stream.
                        if (provider != null && provider.BufferLength - provider.BufferedBytes < pcm.Length)
                        {
                            Thread.Sleep(200);
                            continue;
                        }
                        // Null means the stream has ended. The thread returns, the buffer drains,
                        // and CheckBuffer pauses the output once less than half a second is left.
                        Mp3Frame frame = Mp3Frame.LoadFromStream(stream);
                        if (frame == null)
                            return;
                        if (provider == null)
                        {
                            // Only the first frame sets the format: mono gives one channel and
                            // every other mode gives two.
                            int channels = frame.ChannelMode == ChannelMode.Mono ? 1 : 2;
                            provider = new BufferedWaveProvider(WaveFormat.CreateIeeeFloatWaveFormat(frame.SampleRate, channels));
                            provider.BufferDuration = TimeSpan.FromSeconds(10);
                            // The provider is published only if this request is still current, so
                            // a stream that has already been stopped or replaced never reaches the
                            // shared field.
                            lock (sync)
                            {
                                if (webRequest == request)
                                    bufferedWaveProvider = provider;
                            }
                        }
                        // DecodeFrame returns how many bytes it wrote into pcm, and exactly that
                        // many are queued.
                        provider.AddSamples(pcm, 0, decoder.DecodeFrame(new FrameBits(frame), pcm, 0));
                    }
                }
            }
            catch (Exception)
            {
                // A stop aborts the request; a failing or ending stream stops the reading too.
            }
        }

        /// <summary>
        /// Starts the output once two seconds are buffered, and pauses it while the buffer runs
        /// dry.
        /// </summary>
        void CheckBuffer(object state)
        {
            lock (sync)
            {
                // There is nothing to start before the first frame arrives or after a stop.
                if (bufferedWaveProvider == null || playbackState == StreamingPlaybackState.Stopped)
                    return;
                double buffered = bufferedWaveProvider.BufferedDuration.TotalSeconds;
                // The thresholds differ so the output doesn't flicker. At 1.2 s buffered, a
                // Buffering or Paused player waits, and a Playing one keeps playing.
                if (playbackState != StreamingPlaybackState.Playing && buffered > 2)
                {
                    // The output device is bound to this stream's provider once; a resume after a
                    // pause reuses it.
                    if (waveOut == null)
                    {
                        waveOut = new WaveOutEvent();
                        waveOut.Init(bufferedWaveProvider);
                    }
                    waveOut.Play();
                    playbackState = StreamingPlaybackState.Playing;
                }
                else if (playbackState == StreamingPlaybackState.Playing && buffered < 0.5)
                {
                    // The player stays Paused until more than two seconds are buffered again, and
                    // then the branch above resumes the same device.
                    waveOut.Pause();
                    playbackState = StreamingPlaybackState.Paused;
                }
            }
        }

        /// <summary>
        /// A network stream may hand over fewer bytes than asked; Mp3Frame needs them all.
        /// </summary>
        class ReadFullyStream : Stream
        {
            readonly Stream source;
            long position;

            public ReadFullyStream(Stream source)
            {
                this.source = source;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                int total = 0, read;
                // The loop ends short of count only when the source returns 0 at its end. For
                // example, a request for 4 bytes that arrives as 1 and then 3 returns 4.
                while (total < count && (read = source.Read(buffer, offset + total, count - total)) > 0)
                    total += read;
                // Counts only the bytes handed out, which is all that Position reports.
                position += total;
                return total;
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => position; set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

            protected override void Dispose(bool disposing)
            {
                // Disposing this wrapper also disposes the response stream it wraps.
                if (disposing)
                    source.Dispose();
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// An NAudio frame as NLayer's decoder reads it: the header fields, then the bits after
        /// the header (and its CRC).
        /// </summary>
        class FrameBits : IMpegFrame
        {
            readonly Mp3Frame frame;
            readonly byte[] data;
            int bitPosition;

            public FrameBits(Mp3Frame frame)
            {
                this.frame = frame;
                data = frame.RawData;
                Reset();
            }

            public int SampleRate => frame.SampleRate;
            /// <summary>
            /// Bits 2–3 of header byte 2.
            /// </summary>
            public int SampleRateIndex => (data[2] >> 2) & 3;
            public int FrameLength => frame.FrameLength;
            public int BitRate => frame.BitRate;
            /// <summary>
            /// Bits 3–4 of header byte 1, per the MPEG audio header: 00 is MPEG 2.5, 01 is
            /// reserved, 10 is MPEG 2 and 11 is MPEG 1.
            /// </summary>
            public MpegVersion Version => new[] { MpegVersion.Version25, MpegVersion.Unknown, MpegVersion.Version2, MpegVersion.Version1 }[(data[1] >> 3) & 3];
            public MpegLayer Layer => new[] { MpegLayer.Unknown, MpegLayer.LayerIII, MpegLayer.LayerII, MpegLayer.LayerI }[(data[1] >> 1) & 3];
            /// <summary>
            /// The top two bits of header byte 3 give the mode as a number from 0 to 3.
            /// </summary>
            public MpegChannelMode ChannelMode => (MpegChannelMode)(data[3] >> 6);
            public int ChannelModeExtension => (data[3] >> 4) & 3;
            public int SampleCount => frame.SampleCount;
            public int BitRateIndex => data[2] >> 4;
            public bool IsCopyrighted => (data[3] & 8) != 0;
            /// <summary>
            /// The protection bit is clear when a 16-bit CRC follows the header.
            /// </summary>
            public bool HasCrc => (data[1] & 1) == 0;
            /// <summary>
            /// Reset skips the CRC bytes without checking them, and this property reports every
            /// frame as intact.
            /// </summary>
            public bool IsCorrupted => false;

            public void Reset()
            {
                // Starts after the 4-byte header, plus the 2-byte CRC when there is one: bit 48
                // with a CRC, bit 32 without.
                bitPosition = (HasCrc ? 6 : 4) * 8;
            }

            public int ReadBits(int bitCount)
            {
                int value = 0;
                for (int i = 0; i < bitCount; i++, bitPosition++)
                {
                    int index = bitPosition >> 3;
                    // Bits are read most significant first, and a read past the end of the data
                    // gives zero bits instead of throwing. For example, ReadBits(3) on a byte of
                    // 0b1010_0000 returns 0b101, which is 5.
                    int bit = index < data.Length ? (data[index] >> (7 - (bitPosition & 7))) & 1 : 0;
                    value = (value << 1) | bit;
                }
                return value;
            }
        }
    }
}
