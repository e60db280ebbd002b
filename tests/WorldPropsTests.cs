/*
 * Checks level props through BootRun scripts: camera parallax on the mountain, wool fragments
 * trailing the falling actor, a spinning trap, a bobbing cloud, house walls, land colour, the
 * platform-specific sign, ground snapping and random grass. One test instead builds a water
 * trigger directly and drops a ball into it, stepping physics by hand.
 */
using System.Linq;
using GalriTec.GameScripts;
using UnityEngine;
using Xunit;

namespace GalriTec.Tests
{
    public class WorldPropsTests
    {
        /// <summary>
        /// Parses the n-th shown value of an object member into floats, for example "(1.00, 2.00,
        /// 0.00)" into [1, 2, 0].
        /// </summary>
        private static float[] Vector(string output, string name, string member, int n = 1) =>
            BootRun.Numbers(BootRun.Shown(output, name, member, n));

        [Fact]
        public void CameraFollowsTheActorWithinItsBoundsAndTheMountainMovesByHalf()
        {
            var output = new BootRun().Play(BootRun.EnterFirstLevel
                + "wait 0.9\nshow Actor\nshow Mountain\nwait 0.7\nshow Actor\nshow Mountain");

            // The Mountain starts at y=2 with the camera on the actor at the origin.
            Assert.Equal(2 + 0.5f * Vector(output, "Actor", "position")[1], Vector(output, "Mountain", "position")[1], 0.02f);
            // Below the bound the camera stops at -12 + 5 (half the view).
            Assert.True(Vector(output, "Actor", "position", 2)[1] < -8);
            // With the camera held at -7, the mountain stops at 2 - 3.5 = -1.5.
            Assert.Equal(2 - 0.5f * 7, Vector(output, "Mountain", "position", 2)[1], 0.01f);
        }

        [Fact]
        public void ABodyEnteringTheWaterSplashesItsSurface()
        {
            var water = new GameObject("Water", typeof(BoxCollider2D), typeof(MeshRenderer), typeof(MeshFilter));
            var box = water.GetComponent<BoxCollider2D>();
            box.size = new Vector2(4, 2);
            box.isTrigger = true;
            // While the object is inactive, Unity delays Water's Awake until activation, so the
            // collider is already assigned when Water starts.
            water.SetActive(false);
            water.AddComponent<Water>().WaterCollider = box;
            water.SetActive(true);
            var ball = new GameObject("Ball");
            ball.transform.position = new Vector3(0.5f, 2, 0);
            // The ball starts 1 unit above the surface at y 1 and falls at 10 units a second.
            ball.AddComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
            ball.AddComponent<CircleCollider2D>().radius = 0.5f;
            // Every second vertex is taken as a surface point, and its y is returned.
            float[] Surface() => water.GetComponent<MeshFilter>().mesh.vertices.Where((v, i) => i % 2 == 0).Select(v => v.y).ToArray();
            try
            {
                EngineLoop.Step();
                var calm = Surface();
                // At rest the surface sits at y 1, the top of the 2-high box centred on 0.
                Assert.All(calm, y => Assert.InRange(y, 0.89f, 1.11f));
                EngineLoop.Step();
                Assert.NotEqual(calm[0], Surface()[0]);
                float atBall = 1, atEdge = 1;
                for (int i = 0; i < 5; i++)
                {
                    // Five manual 0.02 s steps (0.1 s in all) carry the ball about 1 unit down to
                    // the surface. The lowest y reached at the ball's point and at the edge point
                    // is recorded.
                    Physics2D.Simulate(0.02f);
                    EngineLoop.Step();
                    atBall = Mathf.Min(atBall, Surface()[5]);
                    atEdge = Mathf.Min(atEdge, Surface()[0]);
                }

                // The ball went in at x=0.5, the 6th of 9 points 0.5 apart from x=-2.
                Assert.True(atBall < 0.6f, "surface at the ball " + atBall);
                // The splash must dip the surface below 0.6 at the ball while the far edge stays
                // above 0.8.
                Assert.True(atEdge > 0.8f, "surface at the edge " + atEdge);
            }
            finally
            {
                Object.DestroyImmediate(water);
                Object.DestroyImmediate(ball);
            }
        }

        [Fact]
        public void WoolFragmentsStayWithTheFallingActorAndSwing()
        {
            var output = new BootRun().Play(BootRun.EnterFirstLevel
                + "show WoolFragment(Clone)\nwait 1\nshow WoolFragment(Clone)\nshow Actor");

            var actor = Vector(output, "Actor", "position");
            // The fragment is read after the 1 s fall, in its second show.
            var fragment = Vector(output, "WoolFragment(Clone)", "position", 2);
            Assert.True(actor[1] < -4);
            Assert.InRange(fragment[0] - actor[0], -1f, 1f);
            Assert.InRange(fragment[1] - actor[1], -1f, 1f);
            // A local position that changes between the two reads means the fragment swings
            // relative to its parent.
            Assert.NotEqual(BootRun.Shown(output, "WoolFragment(Clone)", "localPosition"),
                BootRun.Shown(output, "WoolFragment(Clone)", "localPosition", 2));
        }

        [Fact]
        public void PropsSpinBobPlaceWallsColourLandAndPickThePlatformSign()
        {
            var output = new BootRun().Play(BootRun.EnterFirstLevel
                + "show CircleTrap\nshow Cloud\nshow LWall\nshow LandSide\nshow Sign\nwait 1.5\nshow CircleTrap\nshow Cloud");
            // A second run with mobile: true checks the other Sign sprite.
            var mobile = new BootRun().Play(BootRun.EnterFirstLevel + "show Sign", mobile: true);

            // CircleTrap: 10 degrees a second of game time.
            Assert.Equal(15, Vector(output, "CircleTrap", "eulerAngles", 2)[2] - Vector(output, "CircleTrap", "eulerAngles")[2], 0.5f);
            // Cloud bobs up to 0.1 about its y=2 (random phase), so it is off 2 at one of the shows.
            float cloud1 = Vector(output, "Cloud", "position")[1], cloud2 = Vector(output, "Cloud", "position", 2)[1];
            Assert.True(cloud1 != 2 || cloud2 != 2);
            Assert.InRange(cloud1, 1.9f, 2.1f);
            Assert.InRange(cloud2, 1.9f, 2.1f);
            // ClosedHouse Size (4,2), EdgeWidth 1.
            Assert.Equal("(-2.50, 0.00, 0.00)", BootRun.Shown(output, "LWall", "localPosition"));
            Assert.Equal("(1.00, 4.00, 1.00)", BootRun.Shown(output, "LWall", "localScale"));
            // Land's children take its colour and sorting layer.
            Assert.Equal("RGBA(0.400, 0.300, 0.200, 1.000)", BootRun.Shown(output, "LandSide", "color"));
            Assert.Equal("Ground", BootRun.Shown(output, "LandSide", "sortingLayerName"));
            Assert.StartsWith("SignDesktop", BootRun.Shown(output, "Sign", "sprite"));
            Assert.StartsWith("SignMobile", BootRun.Shown(mobile, "Sign", "sprite"));
        }

        [Fact]
        public void GroundObjectSetterSnapsAlongItsOwnDownOntoTheGround()
        {
            var output = new BootRun().Play(BootRun.EnterFirstLevel + "show Stone\nshow WallLamp\nshow Flower");

            // Ground top y=-3.5 plus SelfHeight 0.5; the lamp turned 90 degrees meets the Wall's face at x=31.
            Assert.Equal("(10.00, -3.00, 0.00)", BootRun.Shown(output, "Stone", "position"));
            Assert.Equal("(30.50, 2.00, 0.00)", BootRun.Shown(output, "WallLamp", "position"));
            // The flower snaps to the same ground height as the stone, y -3, at x 12.
            Assert.Equal("(12.00, -3.00, 0.00)", BootRun.Shown(output, "Flower", "position"));
        }

        [Fact]
        public void RandomGrassPicksEachGrassSpriteAndLayer()
        {
            var output = new BootRun().Play(BootRun.EnterFirstLevel
                + string.Concat(Enumerable.Repeat("button RandomGrass Awake\nshow GrassFront\n", 40)));

            // Each pick is the first word of the sprite name joined to the sorting layer, for
            // example "Grass1/Ground".
            var picks = Enumerable.Range(1, 40).Select(n => BootRun.Shown(output, "GrassFront", "sprite", n).Split(' ')[0]
                + "/" + BootRun.Shown(output, "GrassFront", "sortingLayerName", n)).ToList();
            // Every pick must be one of the two sprites on one of the two layers. The checks after
            // it need each sprite and each layer to appear at least once.
            Assert.All(picks, p => Assert.Contains(p, new[] { "Grass1/Ground", "Grass1/Background", "Grass2/Ground", "Grass2/Background" }));
            Assert.Contains(picks, p => p.StartsWith("Grass1"));
            Assert.Contains(picks, p => p.StartsWith("Grass2"));
            Assert.Contains(picks, p => p.EndsWith("/Ground"));
            Assert.Contains(picks, p => p.EndsWith("/Background"));
        }
    }
}
