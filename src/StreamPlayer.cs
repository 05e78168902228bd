/*
 * Plays one internet radio stream at a time with AVPlayer and tracks a coarse playback state. The
 * state comes from key-value observation of the current item's buffer properties. A new stream
 * starts only from Stopped, and StopPlayback removes the observers before it pauses and disposes
 * the player.
 */
using Foundation;
using AVFoundation;

namespace Ardio
{
	public class StreamPlayer : NSObject
    {
		enum StreamingPlaybackState
		{
			Stopped,
			Playing,
			Buffering,
			Paused
		}
		StreamingPlaybackState playbackState;

		public bool isPlaying
		{
			get
			{
				// Buffering counts as not playing, which is how the window's buffer timer knows
				// when to hide its spinner.
				return playbackState == StreamingPlaybackState.Playing;
			}
		}

		AVPlayer radioPlayer;

		public void PlayStream(string streamUrl)
		{
			// Callers stop first, because a call made while Playing or Buffering leaves the
			// current stream untouched.
			if (playbackState == StreamingPlaybackState.Stopped)
			{
				if (radioPlayer != null)
					StopPlayback();

				AVPlayerItem streamItem;
				playbackState = StreamingPlaybackState.Buffering;
				streamItem = new AVPlayerItem(new NSUrl(streamUrl));
				// Observers are attached to the item before the player starts, so early buffer
				// changes are not missed.
				AddObservers(streamItem);
				radioPlayer = new AVPlayer(streamItem);
				radioPlayer.Volume = 1;
				radioPlayer.Play();
			}
			else if (playbackState == StreamingPlaybackState.Paused)
			{
				playbackState = StreamingPlaybackState.Buffering;
			}
		}

		public void StopPlayback()
		{
			if (playbackState != StreamingPlaybackState.Stopped)
			{
				if (radioPlayer != null)
				{
					// Observers are removed while CurrentItem is still reachable, before the
					// player is disposed.
					RemoveObservers();
					radioPlayer.Pause();
					radioPlayer.Dispose();
				}
				playbackState = StreamingPlaybackState.Stopped;
			}
		}

		void AddObservers(AVPlayerItem item)
		{
			item.AddObserver(this, (NSString)"playbackBufferEmpty", NSKeyValueObservingOptions.New, Handle);
			item.AddObserver(this, (NSString)"playbackLikelyToKeepUp", NSKeyValueObservingOptions.New, Handle);
			item.AddObserver(this, (NSString)"playbackBufferFull", NSKeyValueObservingOptions.New, Handle);
		}

		void RemoveObservers()
		{
			radioPlayer.CurrentItem?.RemoveObserver(this, (NSString)"playbackBufferEmpty");
			radioPlayer.CurrentItem?.RemoveObserver(this, (NSString)"playbackLikelyToKeepUp");
			radioPlayer.CurrentItem?.RemoveObserver(this, (NSString)"playbackBufferFull");
		}

		[Export("observeValueForKeyPath:ofObject:change:context:")]
		public override void ObserveValue(NSString keyPath, NSObject ofObject, NSDictionary change, System.IntPtr context)
		{
			var path = (string)keyPath;
			var item = ofObject as AVPlayerItem;
			if (item != null)
			{
				switch (path)
				{
					// An empty buffer means waiting for data, while likely-to-keep-up or a full
					// buffer means audio is flowing. Any other key sets Stopped.
					case "playbackBufferEmpty":
						playbackState = StreamingPlaybackState.Buffering;
						break;
					case "playbackLikelyToKeepUp":
					case "playbackBufferFull":
						playbackState = StreamingPlaybackState.Playing;
						break;
					default:
						playbackState = StreamingPlaybackState.Stopped;
						break;
				}
			}
		}

	}
}
