/*
 * Holds the player's Animator parameter names and hashes each one once, in static initializers,
 * into the integer ID that Animator setters accept. Callers can then pass these ints instead of
 * hashing a string on every call.
 */
using UnityEngine;

namespace GameplayMechanicsPack
{
    public class AnimationsParameters
    {
        // Player
        private const string move = "Move";
        private const string jump = "Jump";
        private const string fall = "Fall";
        private const string crouch = "Crouch";
        private const string slide = "Slide";
        private const string wallSlide = "WallSlide";
        private const string elevate = "Elevate";
        private const string fire = "Fire";
        private const string runSpeed = "RunSpeed";
        /// <summary>
        /// The stored name is "Push", not "PushIdle".
        /// </summary>
        private const string pushIdle = "Push";
        private const string pushDir = "PushDir";
        public static readonly int playerMove = Animator.StringToHash(move);
        public static readonly int playerJump = Animator.StringToHash(jump);
        public static readonly int playerFall = Animator.StringToHash(fall);
        public static readonly int playerCrouch = Animator.StringToHash(crouch);
        public static readonly int playerSlide = Animator.StringToHash(slide);
        public static readonly int playerWallSlide = Animator.StringToHash(wallSlide);
        public static readonly int playerElevate = Animator.StringToHash(elevate);
        public static readonly int playerFire = Animator.StringToHash(fire);
        public static readonly int playerRunSpeed = Animator.StringToHash(runSpeed);
        public static readonly int playerPushIdle = Animator.StringToHash(pushIdle);
        public static readonly int playerPushDir = Animator.StringToHash(pushDir);
    }
}
