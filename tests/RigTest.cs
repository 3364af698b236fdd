using System;
using UnityEngine;
using VrPlayInEditorExample;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VrPlayInEditorTests
{
    /// <summary>
    /// Each test gets the example's rig in a new empty scene and plays frames of 0.1 s.
    /// </summary>
    public abstract class RigTest
    {
        protected Rig rig;

        protected RigTest()
        {
            Engine.NewScene();
            rig = new Rig();
        }

        protected static void Frame(params KeyCode[] keys) => Engine.RunFrame(0.1f, keys, 0f, 0f);

        protected static void Mouse(float x, float y) => Engine.RunFrame(0.1f, new KeyCode[0], x, y);

        protected static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True((actual - expected).magnitude < 1e-4f, $"expected {expected}, got {actual}");
        }

        protected static void AssertAngles(Vector3 expected, Vector3 actual)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                float difference = ((actual[axis] - expected[axis]) % 360f + 540f) % 360f - 180f;
                Assert.True(Math.Abs(difference) < 0.01f, $"expected {expected}, got {actual}");
            }
        }
    }
}
