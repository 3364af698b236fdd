/*
 * Hand-control tests: the mouse turns only the active hand, Keypad1 hands it to the left hand,
 * Keypad9 toggles a fixed card pose, Keypad7 zeroes both rotations, and disabling the controller
 * restores the rig.
 */
using UnityEngine;
using VrPlayInEditorExample;
using Xunit;

namespace VrPlayInEditorTests
{
    public class HandControlTests : RigTest
    {
        [Fact]
        public void MouseTurnsTheActiveHand_CardPose_ResetRotation_LeavingRestoresTheHands()
        {
            Frame();
            // rotationSpeed 200 for 0.1 s, negated on both axes.
            Mouse(1f, 0.5f);
            // Mouse Y 0.5 gives x = -0.5 × 200 × 0.1 = -10, and Mouse X 1 gives y = -20; the left
            // hand stays untouched.
            AssertAngles(new Vector3(-10f, -20f, 0f), rig.rightHand.localEulerAngles);
            AssertAngles(Vector3.zero, rig.leftHand.localEulerAngles);

            Frame(KeyCode.KeypadPeriod);
            Frame(KeyCode.Keypad1);
            // After KeypadPeriod and Keypad1, the left legend shows, the right one hides, and the
            // mouse turns the left hand instead.
            Assert.True(rig.legends["keyLegendLeftController"].activeSelf);
            Assert.False(rig.legends["keyLegendRightController"].activeSelf);
            Mouse(-1f, 0f);
            AssertAngles(new Vector3(0f, 20f, 0f), rig.leftHand.localEulerAngles);
            AssertAngles(new Vector3(-10f, -20f, 0f), rig.rightHand.localEulerAngles);

            Frame(KeyCode.Keypad9);
            Assert.True(rig.controller.RightHandActive);
            // Keypad9 sets fixed poses on both hands with the right hand active; a second press
            // after an empty frame returns both to zero rotation and their default positions.
            AssertAngles(new Vector3(-32f, -18f, 62f), rig.leftHand.localEulerAngles);
            AssertNear(new Vector3(-0.1616f, -0.15f, 0.1f), rig.leftHand.localPosition);
            AssertAngles(new Vector3(0f, 326f, 0f), rig.rightHand.localEulerAngles);
            AssertNear(new Vector3(0.1344f, -0.1584f, -0.046f), rig.rightHand.localPosition);
            Frame();
            Frame(KeyCode.Keypad9);
            AssertAngles(Vector3.zero, rig.leftHand.localEulerAngles);
            AssertNear(new Vector3(-0.2f, 1.2f, 0.3f), rig.leftHand.localPosition);
            AssertNear(new Vector3(0.2f, 1.2f, 0.3f), rig.rightHand.localPosition);

            Mouse(1f, 1f);
            Frame(KeyCode.KeypadPeriod);
            Mouse(1f, 1f);
            Frame(KeyCode.Keypad7);
            // Each hand was turned by one mouse move, and Keypad7 zeroes both.
            AssertAngles(Vector3.zero, rig.rightHand.localEulerAngles);
            AssertAngles(Vector3.zero, rig.leftHand.localEulerAngles);

            Mouse(1f, 1f);
            // With isEnabled false, one frame puts tracking space at zero and the hands back at
            // rest.
            Rig.Serialize(rig.controller, "isEnabled", false);
            Frame();
            AssertNear(Vector3.zero, rig.trackingSpace.localPosition);
            AssertNear(new Vector3(0.2f, 1.2f, 0.3f), rig.rightHand.localPosition);
            AssertAngles(Vector3.zero, rig.rightHand.localEulerAngles);
            AssertNear(new Vector3(-0.2f, 1.2f, 0.3f), rig.leftHand.localPosition);
        }
    }
}
