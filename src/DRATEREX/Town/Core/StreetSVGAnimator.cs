using SVGImporter;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Plays its Frames on its SVGRenderer at FramePerSecond, one frame at a time, forward or backward,
    /// once or ping-pong, for its loops; raises OnFrameChange for each frame played and OnComplete at the end.
    /// </summary>
    public class StreetSVGAnimator : MonoBehaviour
    {
        /// <summary>
        /// Raised when a play ends (after its loops), in either direction.
        /// </summary>
        public UnityEvent<StreetSVGAnimator> OnComplete = new UnityEvent<StreetSVGAnimator>();

        /// <summary>
        /// Raised with the index of each frame shown by Restart and by playing.
        /// </summary>
        public UnityEvent<StreetSVGAnimator, int> OnFrameChange = new UnityEvent<StreetSVGAnimator, int>();

        /// <summary>
        /// True plays from the first frame to the last, false from the last to the first.
        /// </summary>
        public bool direction = true;

        /// <summary>
        /// Runs one play makes (a ping-pong run goes there and back); negative plays until stopped.
        /// </summary>
        public int loops = 1;

        /// <summary>
        /// Position between the first frame (0) and the last (1); Play and UpdateMesh go to it.
        /// </summary>
        public float progress;

        public WrapMode wrapMode = WrapMode.ONCE;

        [SerializeField]
        private SVGAsset[] frames = new SVGAsset[0];
        [SerializeField]
        private float framePerSecond = 24f;
        [SerializeField]
        private SVGRenderer svgRenderer;

        private int frame;
        private float timer;
        private int runs;
        private bool returning;
        private bool playing;

        public float FramePerSecond { set { framePerSecond = value; } }

        public SVGAsset[] Frames { get { return frames; } }

        /// <summary>
        /// Seconds of one pass through the frames.
        /// </summary>
        public float Duration { get { return frames.Length / framePerSecond; } }

        public bool isPlaying { get { return playing; } }

        /// <summary>
        /// The renderer it shows its frames on: the one set, else the one on its object.
        /// </summary>
        public SVGRenderer SvgRender
        {
            get
            {
                if (svgRenderer == null)
                {
                    svgRenderer = GetComponent<SVGRenderer>();
                }
                return svgRenderer;
            }
        }

        private int FirstFrame { get { return direction ? 0 : frames.Length - 1; } }

        private void Update()
        {
            if (!playing)
            {
                return;
            }
            timer += Time.deltaTime;
            float frameTime = 1f / framePerSecond;
            while (playing && timer >= frameTime)
            {
                timer -= frameTime;
                Advance();
            }
        }

        /// <summary>
        /// Plays on from the frame at progress in the current direction (resumes a pause).
        /// </summary>
        public void Play()
        {
            if (!playing)
            {
                UpdateMesh();
                playing = true;
            }
        }

        public void Pause()
        {
            playing = false;
        }

        /// <summary>
        /// Stops playing where it is; a later Play starts a new play from there.
        /// </summary>
        public void Stop()
        {
            playing = false;
            timer = 0f;
            runs = 0;
            returning = false;
        }

        /// <summary>
        /// Plays from the first frame of the current direction.
        /// </summary>
        public void Restart()
        {
            Stop();
            playing = true;
            Show(FirstFrame, true);
        }

        /// <summary>
        /// Stops and shows the first frame of the current direction.
        /// </summary>
        public void ResetFrame()
        {
            Stop();
            Show(FirstFrame, false);
        }

        /// <summary>
        /// Shows the last frame of the current direction.
        /// </summary>
        public void LastFrame()
        {
            Show(frames.Length - 1 - FirstFrame, false);
        }

        public void UpdateFrame(int index)
        {
            Show(index, false);
        }

        /// <summary>
        /// Shows the frame at the current progress now.
        /// </summary>
        public void UpdateMesh()
        {
            Show(Mathf.RoundToInt(progress * (frames.Length - 1)), false);
        }

        /// <summary>
        /// One frame on: the next frame, the turn of a ping-pong, the next loop, or the end of the play.
        /// </summary>
        private void Advance()
        {
            int step = direction != returning ? 1 : -1;
            if (frame + step >= 0 && frame + step < frames.Length)
            {
                Show(frame + step, true);
                return;
            }
            bool pingPong = wrapMode == WrapMode.PING_PONG;
            if (pingPong && !returning)
            {
                returning = true;
                Show(frame - step, true);
                return;
            }
            if (loops >= 0 && ++runs >= loops)
            {
                Stop();
                OnComplete.Invoke(this);
                return;
            }
            returning = false;
            Show(pingPong ? frame - step : FirstFrame, true);
        }

        private void Show(int index, bool raise)
        {
            if (frames.Length == 0)
            {
                return;
            }
            frame = Mathf.Clamp(index, 0, frames.Length - 1);
            progress = frames.Length > 1 ? frame / (frames.Length - 1f) : 0f;
            SvgRender.vectorGraphics = frames[frame];
            if (raise)
            {
                OnFrameChange.Invoke(this, frame);
            }
        }
    }
}
