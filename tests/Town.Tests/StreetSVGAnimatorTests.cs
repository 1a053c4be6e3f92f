using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using Xunit;
using WrapMode = DRATEREX.Town.Core.WrapMode;

namespace Town.Tests
{
    /// <summary>
    /// A three-frame animator at 4 frames per second, stepped a quarter second (one frame) at a time:
    /// what its renderer shows at each frame change, and where it completes.
    /// </summary>
    public class StreetSVGAnimatorTests
    {
        private StreetSVGAnimator animator;
        private readonly List<string> log = new List<string>();

        private void Build()
        {
            EngineHost.Reset();
            EngineHost.BeginBuild();
            GameObject door = new GameObject("door");
            SVGRenderer render = door.AddComponent<SVGRenderer>();
            animator = door.AddComponent<StreetSVGAnimator>();
            EngineHost.SetField(animator, "frames", new[] { new SVGAsset { name = "f0" }, new SVGAsset { name = "f1" }, new SVGAsset { name = "f2" } });
            EngineHost.SetField(animator, "framePerSecond", 4f);
            EngineHost.EndBuild();
            // Each frame change logs the asset the renderer shows and the index reported.
            animator.OnFrameChange.AddListener((a, index) => log.Add(render.vectorGraphics.name + "#" + index));
            animator.OnComplete.AddListener(a => log.Add("end"));
        }

        private void Steps(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.Step(0.25f);
            }
        }

        [Fact]
        public void ForwardThenBackwardShowsEachFrameInOrderAndCompletesAtEachEnd()
        {
            Build();

            animator.Restart();
            Steps(2);
            Assert.True(animator.isPlaying);
            Steps(1);
            Assert.False(animator.isPlaying);
            animator.direction = false;
            animator.Restart();
            Steps(3);

            Assert.Equal(new[] { "f0#0", "f1#1", "f2#2", "end", "f2#2", "f1#1", "f0#0", "end" }, log);
            Assert.Equal(0.75f, animator.Duration);
        }

        [Fact]
        public void PingPongAndLoopsRepeatTheRunsBeforeCompleting()
        {
            Build();

            animator.wrapMode = WrapMode.PING_PONG;
            animator.loops = 2;
            animator.Restart();
            Steps(9);
            Assert.Equal(new[] { "f0#0", "f1#1", "f2#2", "f1#1", "f0#0", "f1#1", "f2#2", "f1#1", "f0#0", "end" }, log);

            log.Clear();
            animator.wrapMode = WrapMode.ONCE;
            animator.Restart();
            Steps(6);
            Assert.Equal(new[] { "f0#0", "f1#1", "f2#2", "f0#0", "f1#1", "f2#2", "end" }, log);

            log.Clear();
            animator.loops = -1;
            animator.Restart();
            Steps(20);
            Assert.True(animator.isPlaying);
            Assert.DoesNotContain("end", log);
            animator.Stop();
            Assert.False(animator.isPlaying);
        }
    }
}
