/*
 * Predicts where a body will be after a given time under constant gravity, using the closed form
 * start + v*t + 0.5*g*scale*t², with no drag or collisions. Force first converts a force into a
 * starting velocity.
 */
using UnityEngine;

namespace WelneNix.Unity.Util
{
    public static class TrajectoryCalculate
    {
        /// <summary>
        /// 力（または衝撃）を加えてから指定した時間後の位置を返します。
        /// </summary>
        public static Vector3 Force(Vector3 start, Vector3 force, float mass, Vector3 gravity, float gravityScale, float time)
        {
            // The force is treated as acting for a single physics step: force.y 500, mass 1 and a
            // 0.02 s step give a velocity of 10 units per second.
            float powerX = (force.x / mass) * Time.fixedDeltaTime;
            float powerY = (force.y / mass) * Time.fixedDeltaTime;
            float powerZ = (force.z / mass) * Time.fixedDeltaTime;

            float gravityX = gravity.x * 0.5f * gravityScale;
            float gravityY = gravity.y * 0.5f * gravityScale;
            float gravityZ = gravity.z * 0.5f * gravityScale;

            // With powerY 10, gravity.y -9.81, scale 1 and time 1, the result is 10 - 4.905 =
            // 5.095 above start.
            float x = (powerX * time) + (gravityX * Mathf.Pow(time, 2));
            float y = (powerY * time) + (gravityY * Mathf.Pow(time, 2));
            float z = (powerZ * time) + (gravityZ * Mathf.Pow(time, 2));

            return start + new Vector3(x, y, z);
        }

        /// <summary>
        /// 初速度を加えてから指定した時間後の位置を返します。
        /// </summary>
        public static Vector3 Velocity(Vector3 start, Vector3 velocity, Vector3 gravity, float gravityScale, float time)
        {
            float gravityX = gravity.x * 0.5f * gravityScale;
            float gravityY = gravity.y * 0.5f * gravityScale;
            float gravityZ = gravity.z * 0.5f * gravityScale;

            float x = (velocity.x * time) + (gravityX * Mathf.Pow(time, 2));
            float y = (velocity.y * time) + (gravityY * Mathf.Pow(time, 2));
            float z = (velocity.z * time) + (gravityZ * Mathf.Pow(time, 2));

            return start + new Vector3(x, y, z);
        }
    }
}
