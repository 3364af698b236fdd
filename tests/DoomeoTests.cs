/*
 * Doomeo-mode tests: the constructor enters the mode, then each test plays 0.1 s frames and checks
 * walking, looking, cursor lock, the teleport arc and jump, the thrown right hand, and what
 * leaving the mode restores.
 */
using UnityEngine;
using VrPlayInEditorExample;
using Xunit;

namespace VrPlayInEditorTests
{
    public class DoomeoTests : RigTest
    {
        public DoomeoTests()
        {
            Frame();
            // After an empty frame, Keypad0 enters the mode every test here starts from; pressing
            // it again leaves it.
            Frame(KeyCode.Keypad0);
        }

        [Fact]
        public void KeypadWalksAlongTheFacing_MouseLooks_CursorLockedWhileRunning()
        {
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.Equal("Keypad8", rig.texts["forwardKeyText"].text);
            Assert.Equal("Keypad3", rig.texts["downKeyText"].text);

            // Mouse X turns around y by lookSpeedHorizontal and Mouse Y around x by lookSpeedVertical.
            Mouse(1f, 0.5f);
            // From zero, Mouse X 1 gives 15° of yaw and Mouse Y 0.5 gives 6° of pitch.
            AssertAngles(new Vector3(6f, 15f, 0f), rig.player.eulerAngles);
            Rig.Serialize(rig.doomMode, "invertVerticalLook", true);
            Mouse(1f, 0.5f);
            // Inverted, the same move pitches back by 6°, so x returns to 0 while yaw reaches 30.
            AssertAngles(new Vector3(0f, 30f, 0f), rig.player.eulerAngles);

            // movementSpeed 5 for 0.1 s.
            Vector3 start = rig.player.position;
            Frame(KeyCode.Keypad8);
            AssertNear(start + rig.player.forward * 0.5f, rig.player.position);

            start = rig.player.position;
            // Forward plus right still covers 0.5, not about 0.71, so the diagonal is normalized.
            Frame(KeyCode.Keypad8, KeyCode.Keypad6);
            Assert.Equal(0.5f, (rig.player.position - start).magnitude, 4);

            start = rig.player.position;
            Frame(KeyCode.Keypad8, KeyCode.Keypad2);
            AssertNear(start, rig.player.position);

            Frame(KeyCode.Keypad0);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
        }

        [Fact]
        public void ArcDrawnWhileTheTargetIsAhead_Keypad5JumpsOnlyThen()
        {
            Frame();
            Assert.True(rig.arc.enabled);
            Assert.True(rig.arc.positionCount > 0);

            Frame(KeyCode.Keypad5);
            // The jump lands 1.6 above the target and 1 behind it on z.
            AssertNear(rig.teleportTarget.position + new Vector3(0f, 1.6f, -1f), rig.player.position);

            Frame();
            // Once landed, the arc is off and Keypad5 no longer moves the player.
            Assert.False(rig.arc.enabled);
            Vector3 landed = rig.player.position;
            Frame(KeyCode.Keypad5);
            AssertNear(landed, rig.player.position);
        }

        [Fact]
        public void Mouse0SendsTheRightHandToTheAimedBoxAndBack_LeavingDoomeoRestoresIt()
        {
            Vector3 rest = new Vector3(-0.013f, -0.178f, 0.3333f);
            Assert.Equal("Mouse0", rig.texts["throwHandKeyText"].text);
            AssertNear(rest, rig.rightHand.localPosition);

            Frame(KeyCode.Mouse0);
            AssertNear(rig.grabBox.position, rig.rightHand.position);
            // The empty frame releases Mouse0, so the next frame is a fresh press.
            Frame();
            Frame(KeyCode.Mouse0);
            AssertNear(rest, rig.rightHand.localPosition);

            Frame(KeyCode.Keypad0);
            // Leaving puts the hand back at the rest position that HandControlTests also expects.
            AssertNear(new Vector3(0.2f, 1.2f, 0.3f), rig.rightHand.localPosition);
        }
    }
}
