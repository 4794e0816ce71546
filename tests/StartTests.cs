/*
 * Builds a Host from a screen size and checks the stage dimensions, screen scale and camera
 * settings it produces; with zoom on a 2048x1536 screen, scale becomes 2 and the stage is halved.
 * Tests run one at a time.
 */
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StageHasTheScreenSize()
        {
            Host host = new Host(800, 600);
            Assert.Equal(800, host.stage.stageWidth);
            Assert.Equal(600, host.stage.stageHeight);
            Assert.Equal(1f, host.main.screenScale);
        }

        [Fact]
        public void ZoomOnADoubleScreenGivesScaleTwoAndCamerasOverTheHalfSizeStage()
        {
            Host host = new Host(2048, 1536, useZoom: true);
            Assert.Equal(2f, host.main.screenScale);
            Assert.Equal(1024, host.stage.stageWidth);
            Assert.Equal(768, host.stage.stageHeight);
            Camera ui = host.uiCameraObject.GetComponent<Camera>();
            // 384 is half the 768 stage height, the orthographic half-extent.
            Assert.Equal(384f, ui.orthographicSize);
            Assert.Equal(new Vector3(512, -384, -10), ui.transform.position);
            Assert.Equal(100f, ui.depth);
            // Depth 99 makes Unity render this camera before the UI camera.
            Assert.Equal(99f, host.hackCameraObject.GetComponent<Camera>().depth);
        }
    }
}
