/*
 * Plays small courses end to end and checks how the robot, HUD, menus and camera respond. Each
 * test writes a course as text lines, where Floor supplies rows of blocks and Play puts the robot
 * at 0 1.5 0 and clicks buttons by name. It then steps frames with Until and asserts on position,
 * heading, active pose, state string or button visibility. Input axes and mouse buttons are set
 * through static Input calls, so they stay in force across frames. That shared, per-process state
 * is why parallel runs are turned off.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's world is one per process, so scenes must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays courses through the example's scene, as a player would, and checks what the robot, the
/// HUD, the menus and the camera do.
/// </summary>
public class GameTests
{
    // A row of blocks along z at x 0; the default height makes a floor with its top at 0.
    static string Floor(int from, int to, string y = "-0.5")
    {
        // Both ends are included, so Floor(0, 2) yields three lines with z 0, 1 and 2; when from
        // is greater than to the result is empty. y is pasted into each line exactly as given.
        string lines = "";
        for (int z = from; z <= to; z++)
        {
            lines += "block 0 " + y + " " + z + "\n";
        }
        return lines;
    }

    /// <summary>
    /// Clicks run in the given order, so a colour button must come after BrainOpen and action
    /// buttons after their colour. Each click must succeed, and its name is the failure message.
    /// </summary>
    static Scene Play(string course, params string[] clicks)
    {
        Scene scene = new Scene("robot 0 1.5 0\n" + course);
        foreach (string click in clicks)
        {
            Assert.True(scene.Click(click), click);
        }
        return scene;
    }

    static void Until(Scene scene, Func<bool> done)
    {
        // The condition is tested before every frame, so the loop stops on the first frame where
        // it holds, or runs no frames if it already does. After 3000 frames without success the
        // final assert fails.
        for (int i = 0; i < 3000 && !done(); i++)
        {
            scene.Frames(1);
        }
        Assert.True(done());
    }

    static void At(Scene scene, float x, float y, float z)
    {
        Vector3 p = scene.robot.transform.position;
        // Each axis may differ by up to 0.01 from the expected value.
        Assert.Equal(new[] { x, y, z }, new[] { p.x, p.y, p.z }, (a, b) => Math.Abs(a - b) < 0.01f);
    }

    static float Heading(Scene scene)
    {
        float y = scene.robot.transform.eulerAngles.y;
        // The yaw is folded into the range above -180, so 270 becomes -90 (a left turn) and 0
        // stays 0.
        return y > 180 ? y - 360 : y;
    }

    [Fact]
    public void BrainOpensTheColourMenuAndClosesItWithTheRadial()
    {
        Scene scene = Play("", "BrainOpen", "RedButton");
        Assert.True(scene.Shown("GreyButton") && scene.Shown("ClimbButton"));
        scene.Click("BrainOpen");
        // Select maps each name to its visibility, and none of them may be true.
        Assert.DoesNotContain(true, new[] { "RedButton", "GreyButton", "ClimbButton", "RightButton" }.Select(scene.Shown));
    }

    [Fact]
    public void ColourButtonsOpenCloseAndMoveTheRadial()
    {
        Scene scene = Play("", "BrainOpen", "RedButton");
        // The radial menu sits at the active colour button's x, and it follows when another colour
        // is picked.
        Assert.Equal(scene.ui.redButton.transform.localPosition.x, scene.ui.radialMenu.transform.localPosition.x);
        scene.Click("BlueButton");
        Assert.True(scene.Shown("JumpButton"));
        Assert.Equal(scene.ui.blueButton.transform.localPosition.x, scene.ui.radialMenu.transform.localPosition.x);
        scene.Click("BlueButton");
        Assert.False(scene.Shown("JumpButton"));
    }

    [Fact]
    public void RadialButtonsToggleActionsOnTheActiveColourInOrder()
    {
        // Climb is clicked twice, so it drops back out, while Jump and Left stay in click order.
        Scene scene = Play("", "BrainOpen", "GreenButton", "ClimbButton", "JumpButton", "LeftButton", "ClimbButton");
        Assert.Equal(new ArrayList { "Jump ", "Left " }, scene.robot.greenActions);
        // Each action carries a trailing space and the HUD adds " > " after each one, which gives
        // "Jump " + " > " + "Left " + " > ".
        Assert.Equal("Jump  > Left  > ", scene.hud.greenText.GetComponent<Text>().text);
        scene.Click("GreenButton");
        // A hidden radial button reached anyway: UIScript's own guard keeps the action out.
        scene.ui.CurlButton();
        // The count is still the two set before.
        Assert.Equal(2, scene.robot.greenActions.Count);
    }

    [Fact]
    public void StartHidesTheMenusAndTheRobotWalksAUnitAStep()
    {
        Scene scene = Play(Floor(0, 5), "BrainOpen", "RedButton", "StartButton");
        // Only Reset is visible after Start.
        Assert.Equal(new[] { false, false, true, false, false }, new[] { "StartButton", "BrainOpen", "Reset", "RedButton", "ClimbButton" }.Select(scene.Shown));
        Until(scene, () => scene.robot.robotState == "awaiting action");
        At(scene, 0, 1.5f, 1);
        // The z check keeps the first pause at z 1 from satisfying this wait again, so the second
        // step to z 2 is observed.
        Until(scene, () => scene.robot.transform.position.z > 1.5f && scene.robot.robotState == "awaiting action");
        At(scene, 0, 1.5f, 2);
    }

    [Fact]
    public void PadsRunTheirChainsAndTurnsSendTheRobotTheNewWay()
    {
        // Red turns left, then hops the gap at x -1 onto blue, which turns right.
        string course = Floor(0, 2) + "block -2 -0.5 2\n" + "block -2 -0.5 3\n" + "block -2 -0.5 4\n" + "red 0 0.05 2\n" + "blue -2 0.05 2\n";
        // Left and Jump go on red, and Right goes on blue.
        Scene scene = Play(course, "BrainOpen", "RedButton", "LeftButton", "JumpButton", "BlueButton", "RightButton", "StartButton");
        Until(scene, () => scene.robot.robotState == "jumping");
        At(scene, 0, 1.5f, 2);
        // At the start of the jump the robot is still on the red pad, already facing -90.
        Assert.Equal(-90, Heading(scene), 2);
        Until(scene, () => scene.robot.transform.position.z > 3.5f);
        Assert.Equal(0, Heading(scene), 2);
        // The blue pad's right turn restores heading 0 while x stays at -2.
        Assert.Equal(-2, scene.robot.transform.position.x, 2);
    }

    [Fact]
    public void JumpHopsTwoAcrossAGapButNotIntoABlock()
    {
        Scene scene = Play(Floor(0, 1) + Floor(3, 4) + "red 0 0.05 1\n", "BrainOpen", "RedButton", "JumpButton", "StartButton");
        // The jump pose appears while the robot is still on the pad at z 1, and it lands at z 3,
        // past the missing block at z 2.
        Until(scene, () => scene.robot.jumpingRobo.activeSelf);
        At(scene, 0, 1.5f, 1);
        Until(scene, () => scene.robot.normalRobo.activeSelf);
        At(scene, 0, 1.5f, 3);

        // Here z 2 holds a raised block, so the jump has nowhere to land.
        scene = Play(Floor(0, 2) + "block 0 0.5 2\n" + "red 0 0.05 1\n", "BrainOpen", "RedButton", "JumpButton", "StartButton");
        Until(scene, () => scene.robot.robotState == "stuck");
        At(scene, 0, 1.5f, 1);
    }

    [Fact]
    public void ClimbTakesTheBlockAheadThroughThreePoses()
    {
        Scene scene = Play(Floor(0, 3) + "block 0 0.5 2\n" + "block 0 0.5 3\n" + "red 0 0.05 1\n", "BrainOpen", "RedButton", "ClimbButton", "StartButton");
        foreach (GameObject pose in new[] { scene.robot.grabLedgeRobo, scene.robot.startClimbingRobo, scene.robot.endClimbingRobo, scene.robot.normalRobo })
        {
            Until(scene, () => pose.activeSelf);
            // The first three poses hold at z 1 and height 1.5. Back in the normal pose, the robot
            // stands on the raised block at z 2, at its top of 1 plus 1.5.
            At(scene, 0, pose == scene.robot.normalRobo ? 2.5f : 1.5f, pose == scene.robot.normalRobo ? 2 : 1);
        }
        Until(scene, () => scene.robot.transform.position.z > 2.5f);

        // With no block ahead, the climb leaves the robot at height 1.5 in its normal pose.
        scene = Play(Floor(0, 3) + "red 0 0.05 1\n", "BrainOpen", "RedButton", "ClimbButton", "StartButton");
        Until(scene, () => scene.robot.transform.position.z > 2.5f);
        Assert.Equal(1.5f, scene.robot.transform.position.y, 2);
        Assert.True(scene.robot.normalRobo.activeSelf);
    }

    [Fact]
    public void CurlRollsABallThatOnlyTurnsAndUncurls()
    {
        string course = Floor(0, 3) + "block -1 -0.5 3\n" + "block -2 -0.5 3\n" + "red 0 0.05 1\n" + "blue 0 0.05 3\n";
        // On blue the ball skips Jump, turns left and uncurls.
        Scene scene = Play(course, "BrainOpen", "RedButton", "CurlButton", "BlueButton", "JumpButton", "LeftButton", "UncurlButton", "StartButton");
        Until(scene, () => scene.robot.robotState == "rolling");
        Assert.True(scene.robot.rollingRobo.activeSelf);
        Until(scene, () => scene.robot.unCurlingRobo.activeSelf);
        At(scene, 0, 1.5f, 3);
        Assert.Equal(-90, Heading(scene), 2);
        // Past x -1.5 it walks on the side row of blocks.
        Until(scene, () => scene.robot.transform.position.x < -1.5f);
        Assert.True(scene.robot.normalRobo.activeSelf);
        Assert.Equal("moving", scene.robot.robotState);
    }

    [Fact]
    public void AHoleDropsTheBallToTheBlocksBelowButTheWalkerCrosses()
    {
        // The second row, at y -3.5, has its top at -3.
        string course = Floor(0, 2) + "hole 0 0.05 3\n" + Floor(4, 6) + Floor(2, 6, "-3.5") + "red 0 0.05 1\n";
        Scene scene = Play(course, "BrainOpen", "RedButton", "CurlButton", "StartButton");
        Until(scene, () => scene.robot.robotState == "falling");
        Until(scene, () => scene.robot.robotState == "rolling" && scene.robot.transform.position.z > 4);
        // The ball lies 1.5 above that lower top.
        Assert.InRange(scene.robot.transform.position.y, -1.6f, -1.5f);

        // Without Curl the robot walks over the hole at its usual height.
        scene = Play(course, "StartButton");
        Until(scene, () => scene.robot.transform.position.z > 5);
        Assert.Equal(1.5f, scene.robot.transform.position.y, 2);
    }

    [Fact]
    public void EdgesTumbleTheRobotAndBlocksStopIt()
    {
        Scene scene = Play(Floor(0, 1), "StartButton");
        // The floor ends at z 1. After stepping off, the robot drops below 0.5 and tilts on x.
        Until(scene, () => scene.robot.robotState == "oh shit");
        scene.Frames(30);
        Assert.True(scene.robot.transform.position.y < 0.5f);
        Assert.NotEqual(0, scene.robot.transform.eulerAngles.x);

        scene = Play(Floor(0, 2) + "block 0 0.5 2\n", "StartButton");
        Until(scene, () => scene.robot.robotState == "stuck");
        // Sixty more frames leave a stuck robot where it stopped.
        scene.Frames(60);
        At(scene, 0, 1.5f, 1);

        scene = Play(Floor(0, 3) + "block 0 0.5 3\n" + "red 0 0.05 1\n", "BrainOpen", "RedButton", "CurlButton", "StartButton");
        Until(scene, () => scene.robot.robotState == "stuck");
        // The curled ball stops at z 2, before the block at z 3.
        At(scene, 0, 1.5f, 2);
    }

    [Fact]
    public void TheVictoryPadStopsTheRobot()
    {
        Scene scene = Play(Floor(0, 4) + "victory 0 0.05 2\n", "StartButton");
        Until(scene, () => scene.robot.robotState == "victory");
        scene.Frames(120);
        // After 120 frames the robot is still on the pad.
        At(scene, 0, 1.5f, 2);
    }

    [Fact]
    public void ResetPutsEverythingBackAndStartRunsAgain()
    {
        // Reset comes in the ball's turn, with Right still queued.
        Scene scene = Play(Floor(0, 4) + "red 0 0.05 2\n", "BrainOpen", "RedButton", "CurlButton", "LeftButton", "RightButton", "StartButton");
        Until(scene, () => scene.robot.robotState == "turning left");
        scene.Frames(20);
        Assert.True(scene.Click("Reset"));
        At(scene, 0, 1.5f, 0);
        Assert.Equal(0, Heading(scene), 2);
        // Scene.poses is checked, and normalRobo must be its only active entry.
        Assert.Equal(new[] { "normalRobo" }, Scene.poses.Where(pose => Scene.Field(scene.robot, pose).activeSelf));
        Assert.Empty(scene.robot.redActions);
        Assert.Equal("", scene.hud.redText.GetComponent<Text>().text);
        Assert.Equal(new[] { true, true, false }, new[] { "StartButton", "BrainOpen", "Reset" }.Select(scene.Shown));
        // One frame runs before Start is clicked again.
        scene.Frames(1);
        Assert.True(scene.Click("StartButton"));
        Until(scene, () => scene.robot.transform.position.z > 3);
        // x stays 0 because Reset cleared the red actions, so no turn is left.
        Assert.Equal(0, scene.robot.transform.position.x, 2);
    }

    [Fact]
    public void TheMouseZoomsTurnsAndPansTheCamera()
    {
        Scene scene = Play("");
        Transform cam = scene.cam.transform;
        Input.SetAxis("Mouse ScrollWheel", 1);
        scene.Frames(1);
        // One scroll step puts the camera at z -8 + √3, with x 0 and y 5.
        Assert.Equal(new[] { 0, 5, -8 + (float)Math.Sqrt(3) }, new[] { cam.position.x, cam.position.y, cam.position.z }, (a, b) => Math.Abs(a - b) < 0.001f);

        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse X", 30);
        scene.Frames(10);
        // Right-drag with Mouse X held at 30 for 10 frames gives a yaw of 30.
        Assert.Equal(30, cam.eulerAngles.y, 2);

        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 10);
        scene.Frames(1);
        Assert.Equal(30, cam.eulerAngles.y, 2);
        // With both buttons down the yaw stays at 30, and the camera moves sideways to x -√3/2.
        Assert.Equal(-Math.Sqrt(3) / 2, cam.position.x, 3);

        Input.SetMouseButton(0, false);
        Input.SetMouseButton(1, false);
        Input.SetMouseButton(2, true);
        Input.SetAxis("Mouse Y", -10);
        scene.Frames(1);
        // Middle-drag with Mouse Y -10 raises the camera above 5.5.
        Assert.True(cam.position.y > 5.5f);
    }
}
