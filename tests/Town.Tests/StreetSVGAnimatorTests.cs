/*
 * Each test calls Build, which resets the engine host and builds a three-frame animator whose
 * assets are named f0 to f2, running at 4 frames per second. Build also logs the shown asset and
 * index on every frame change, and "end" on completion. Tests then step time a quarter second,
 * which is one frame, at a time. The forward and backward runs, ping-pong, loop counts and endless
 * looping are checked against that log.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using Xunit;
using static Town.Tests.TownScene;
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
            // At 4 frames per second each frame lasts 0.25 s, giving a duration of 3 × 0.25 = 0.75
            // s.
            animator = Set(Animator(door, 3, "f"), "framePerSecond", 4f);
            SVGRenderer render = door.GetComponent<SVGRenderer>();
            EngineHost.EndBuild();
            // Each frame change logs the asset the renderer shows and the index reported.
            animator.OnFrameChange.AddListener((a, index) => log.Add(render.vectorGraphics.name + "#" + index));
            animator.OnComplete.AddListener(a => log.Add("end"));
        }

        [Fact]
        public void ForwardThenBackwardShowsEachFrameInOrderAndCompletesAtEachEnd()
        {
            Build();

            animator.Restart();
            // Restart shows f0, two steps reach f2, and the third step completes the run.
            Steps(2, 0.25f);
            Assert.True(animator.isPlaying);
            Steps(1, 0.25f);
            Assert.False(animator.isPlaying);
            // With the direction reversed, the run goes f2 to f0.
            animator.direction = false;
            animator.Restart();
            Steps(3, 0.25f);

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
            // Ping-pong goes up and back per loop: 0,1,2,1,0 and then 1,2,1,0, which is nine steps
            // before "end".
            Steps(9, 0.25f);
            Assert.Equal(new[] { "f0#0", "f1#1", "f2#2", "f1#1", "f0#0", "f1#1", "f2#2", "f1#1", "f0#0", "end" }, log);

            log.Clear();
            animator.wrapMode = WrapMode.ONCE;
            // ONCE with two loops repeats the forward run: six steps.
            animator.Restart();
            Steps(6, 0.25f);
            Assert.Equal(new[] { "f0#0", "f1#1", "f2#2", "f0#0", "f1#1", "f2#2", "end" }, log);

            log.Clear();
            // With loops at -1, twenty steps never complete; only Stop ends the playing.
            animator.loops = -1;
            animator.Restart();
            Steps(20, 0.25f);
            Assert.True(animator.isPlaying);
            Assert.DoesNotContain("end", log);
            animator.Stop();
            Assert.False(animator.isPlaying);
        }
    }
}
