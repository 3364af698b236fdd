/*
 * Checks the controller's behaviour through the example rig, one frame at a time. The tests cover
 * switching between the hand-control and Doomeo module sets, showing legends, and stopping
 * everything when isEnabled is cleared or VR is off. They also cover the keyboard interface's key
 * names and one-frame button presses. Keys passed to a frame are held only for that frame, so a
 * key counts as pressed again only after a frame without it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.XR;
using VrPlayInEditor;
using VrPlayInEditorExample;
using Xunit;

namespace VrPlayInEditorTests
{
    public class ControllerTests : RigTest
    {
        /// <summary>
        /// handControl stands for HandRotation alone; doomeo stands for DoomMode, Teleportation and
        /// GrabInteration together.
        /// </summary>
        private void AssertModules(bool handControl, bool doomeo)
        {
            Assert.Equal(handControl, rig.handRotation.enabled);
            Assert.Equal(doomeo, rig.doomMode.enabled);
            Assert.Equal(doomeo, rig.teleportation.enabled);
            Assert.Equal(doomeo, rig.grabInteration.enabled);
        }

        private void AssertLegends(bool fps, bool hands, bool rightController, bool leftController)
        {
            Assert.Equal(fps, rig.legends["keyLegendFps"].activeSelf);
            Assert.Equal(hands, rig.legends["keyLegendHands"].activeSelf);
            Assert.Equal(rightController, rig.legends["keyLegendRightController"].activeSelf);
            Assert.Equal(leftController, rig.legends["keyLegendLeftController"].activeSelf);
        }

        [Fact]
        public void FirstFrameRunsHandControl_Keypad0TurnsToDoomeoAndBack()
        {
            Frame();
            Assert.True(rig.canvas.enabled);
            AssertModules(handControl: true, doomeo: false);

            Frame(KeyCode.Keypad0);
            AssertModules(handControl: false, doomeo: true);
            Assert.Equal("Doomeo", rig.texts["playModeText"].text);

            // The empty frame releases Keypad0, so the next Keypad0 counts as a new press.
            Frame();
            Frame(KeyCode.Keypad0);
            AssertModules(handControl: true, doomeo: false);
            Assert.Equal("HandControl", rig.texts["playModeText"].text);
        }

        [Fact]
        public void Keypad1ShowsTheModesLegendAndTheActiveHandsController()
        {
            Frame();
            AssertLegends(fps: false, hands: false, rightController: false, leftController: false);
            Frame(KeyCode.Keypad1);
            // In hand control the first Keypad1 shows the hands legend and the right controller's
            // legend.
            AssertLegends(fps: false, hands: true, rightController: true, leftController: false);
            Frame(KeyCode.Keypad0);
            // Turning to Doomeo swaps the hands legend for the FPS legend, while the controller
            // legend stays.
            AssertLegends(fps: true, hands: false, rightController: true, leftController: false);
            Frame(KeyCode.Keypad1);
            AssertLegends(fps: false, hands: false, rightController: false, leftController: false);
        }

        [Fact]
        public void IsEnabledFalseHidesTheCanvasAndStopsEveryModule()
        {
            Frame();
            // Written mid-play, as an Inspector edit would be; the change shows on the next frame.
            Rig.Serialize(rig.controller, "isEnabled", false);
            Frame();
            Assert.False(rig.canvas.enabled);
            AssertModules(handControl: false, doomeo: false);

            // Keypad0 changes nothing while the controller is disabled.
            Frame(KeyCode.Keypad0);
            AssertModules(handControl: false, doomeo: false);

            Rig.Serialize(rig.controller, "isEnabled", true);
            Frame();
            Assert.True(rig.canvas.enabled);
            AssertModules(handControl: true, doomeo: false);
        }

        [Fact]
        public void WithVrOffNothingTurnsOnUntilVrIsReported()
        {
            // Without it, every component added before would keep getting Update alongside the new
            // rig's.
            Engine.NewScene();
            rig = new Rig(vrMode: false);
            Frame();
            // Two frames run with VR off, so the modules stay off past the first frame.
            Frame();
            Assert.False(rig.canvas.enabled);
            AssertModules(handControl: false, doomeo: false);

            XRSettings.enabled = true;
            Frame();
            Assert.True(rig.canvas.enabled);
            AssertModules(handControl: true, doomeo: false);
        }

        [Fact]
        public void ControllerLegendShowsTheInterfacesKeys_ButtonDownOnlyOnThePressedFrame()
        {
            // Checked before any frame runs: the names are the keys KeyboardGameInterface maps
            // each button to.
            Assert.Equal("KeypadPlus", rig.texts["aButtonKey"].text);
            Assert.Equal("KeypadMinus", rig.texts["bButtonKey"].text);
            Assert.Equal("KeypadMultiply", rig.texts["xButtonKey"].text);
            Assert.Equal("KeypadDivide", rig.texts["yButtonKey"].text);
            Assert.Equal("KeypadEnter", rig.texts["rightIndexKey"].text);
            Assert.Equal("KeypadEquals", rig.texts["leftIndexKey"].text);
            Assert.Equal("Mouse1", rig.texts["rightGripKey"].text);
            Assert.Equal("Mouse2", rig.texts["leftGripKey"].text);

            Frame(KeyCode.KeypadPlus);
            Assert.True(rig.gameInterface.GetButtonDown(Button.A));
            Assert.False(rig.gameInterface.GetButtonDown(Button.B));
            // KeypadPlus is still held, so A is not down again.
            Frame(KeyCode.KeypadPlus);
            Assert.False(rig.gameInterface.GetButtonDown(Button.A));
        }
    }
}
