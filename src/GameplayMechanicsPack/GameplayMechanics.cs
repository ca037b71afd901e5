/*
 * Drives a 2D platformer character through a Rigidbody2D, reading an input manager and switching
 * between walking, jumping, crouching, sliding, wall moves, push and pull, flying, jetpacking,
 * dashing, firing, grappling and bash aiming. Update runs the input-timed features, FixedUpdate
 * runs the ground check and the force and velocity features, and LateUpdate copies the resulting
 * state into Animator parameters. The features share inherited fields: playerGrounded, canMove,
 * the facing flag, movementSpeed and maxMovementSpeed, gravityScale and drag, and the sliding,
 * crouching and push flags, so one feature's change is read by the others. Collider shape switches
 * between normal, crouch, slide and push settings, each guarded by a configured flag so it is
 * applied once per change. Call order matters: the ground check runs first in each physics step,
 * and jump preparation runs before jump handling in each frame.
 */
using System.Collections;
using UnityEngine;

namespace GameplayMechanicsPack
{
    /// <summary>
    /// Most feature methods begin by testing their own allow flag and return before touching any
    /// state, so a disabled feature leaves its fields as they were.
    /// </summary>
    public class GameplayMechanics : GameplayMechanicsBase
    {
        public override void Awake()
        {
            base.Awake();
        }

        public override void Update()
        {
            base.Update();
            // PrepareJumpMechanics sets canJump and jumpType, which HandleDifferentJumpMechanics
            // reads on the next line, so a press becomes a jump in the same frame only in this
            // order.
            PrepareJumpMechanics();
            HandleDifferentJumpMechanics();
            Sprint();
            Slide();
            WallMechanics();
            Fire();
            GrapplingHook();
            BashAbility();
            // dashCounterInAir is reset to 1 on the ground and raised by each air dash, so 2 means
            // one air dash has been used; a further dash press sets disableDashEffect, which
            // DashEffect turns into a counter of 3 that stops afterimages until landing.
            if (dashCounterInAir == 2 && inputManager.DashInputPressed)
            {
                disableDashEffect = true;
            }
        }

        public virtual void FixedUpdate()
        {
            // The ground check runs first so PlayerMovement, HandlePhysics, Crouch and Dash all
            // act on this step's grounded result rather than the previous one.
            CheckPlayerGrounded();
            PlayerMovement();
            HandlePhysics();
            Crouch();
            PushAndPull();
            WallClimbing();
            FlyAndJetpack();
            Dash();
        }

        public void LateUpdate()
        {
            // Runs after Update and FixedUpdate of the frame, so the Animator sees the state those
            // methods left.
            HandlePlayerAnimations();
        }

        private void CheckPlayerGrounded()
        {
            // This is a global Physics2D setting; turning it off keeps the casts that start inside
            // the player's own collider from reporting that collider, and it stays off for every
            // later query.
            Physics2D.queriesStartInColliders = false;
            // If neither ground check mode is enabled, playerGrounded is not assigned here and
            // keeps its last value.
            if (groundCheckUsingOverlapCircle)
            {
                // groundCheckStartPos is in local space, so TransformPoint makes the probe follow
                // the player's position, rotation and flipped scale; the returned collider
                // converts to true when one is found.
                playerGrounded = Physics2D.OverlapCircle(transform.TransformPoint(groundCheckStartPos), overlapCircleRadius, groundCheckLayer);
            }
            else if (groundCheckUsingRaycast)
            {
                // Two downward rays, one shifted each way by groundCheckRaycastOffset in world
                // space; either hit counts as grounded, so standing with one edge over a drop
                // still counts. The offset is symmetric, so flipping the character does not change
                // the result.
                playerGrounded =
                    /* Called if the left side of the character is grounded. */
                    Physics2D.Raycast(transform.TransformPoint(groundCheckStartPos) + groundCheckRaycastOffset, Vector2.down, raycastgroundChackLineLength, groundCheckLayer)
                    /* Called if the right side of the character is grounded. */
                    || Physics2D.Raycast(transform.TransformPoint(groundCheckStartPos) - groundCheckRaycastOffset, Vector2.down, raycastgroundChackLineLength, groundCheckLayer);

            }
        }

        public void PlayerMovement()
        {
            // canMove is cleared while dashing and while aiming the bash ability, and returning
            // here also skips the speed cap at the end.
            if (!canMove)
            {
                return;
            }
            if (playerGrounded)
            {
                // Force is horizontal input times movementSpeed, scaled by the fixed step; for
                // example input 1, movementSpeed 600 and a step of 0.02 add a force of 12 this
                // step.
                forceToAdd = inputManager.GetHorizontalInput() * movementSpeed * Vector2.right;
                myBody.AddForce(forceToAdd * Time.fixedDeltaTime, ForceMode2D.Force);

                if (addTorque)
                {
                    myBody.AddTorque(inputManager.GetHorizontalInput() * torqueAmount * Time.fixedDeltaTime);
                }
                // Any nonzero input marks movement as started; TacklePlayerSliding later moves the
                // state to PlanToStop or Stop.
                if (Mathf.Abs(inputManager.GetHorizontalInput()) > 0)
                {
                    playerMovementState = PlayerMovementState.Start;
                }
                // While pushing or pulling, the hero does not turn, so it keeps facing the
                // attached object; the speed cap below still holds.
                // Facing is flipped only when input opposes the current facing. Turning left is
                // also blocked while a wall jump is armed or flipping is disabled.
                if (!canPushAndPull && ((inputManager.GetHorizontalInput() > 0 && !isFacingRight) ||
                    (inputManager.GetHorizontalInput() < 0 && isFacingRight && !canWallJump && !disableCharacterFlipping)))
                {
                    FlipCharacter();
                }
            }
            else
            {
                // Player In Air Force.
                if (inputManager.GetHorizontalInput() != 0)
                {
                    // In the air the push uses a separate speed, switched to the sprinting value
                    // while sprint is held.
                    if (!inputManager.SprintInputHold)
                    {
                        horizontalSpeedInAirContainer = horizontalSpeedInAir;
                    }
                    else if (inputManager.SprintInputHold)
                    {
                        horizontalSpeedInAirContainer = horizontalSpeedInAirWhileSprinting;
                    }
                    forceInAir = new(inputManager.GetHorizontalInput() * horizontalSpeedInAirContainer, 0);
                    myBody.AddForce(forceInAir * Time.fixedDeltaTime, ForceMode2D.Force);
                }
                // Player flip while inAir.
                if (!WallCheck() && !canWallJump)
                {
                    // Becacuse when using jetpack and wall hit when character flip back then it skips the jetpack movement and go to else statement.
                    if (inputManager.JetpackInputHold && !jetpackMovementCharacterFlipping)
                    {
                        // Returning here ends PlayerMovement, so the slide check and the speed cap
                        // below are also skipped for this step.
                        return;
                    }
                    // && binds tighter than ||, so disableCharacterFlipping only blocks turning
                    // left; turning right only needs input above zero while facing left.
                    if (inputManager.GetHorizontalInput() > 0 && !isFacingRight ||
                        inputManager.GetHorizontalInput() < 0 && isFacingRight && !disableCharacterFlipping)
                    {
                        FlipCharacter();
                    }
                }
            }
            // Sliding skips the cap so the slide impulse may carry the body above the normal
            // maximum speed.
            if (isCurrentlySliding)
            {
                return;
            }
            // The cap is maxMovementSpeed scaled by the fixed step: with 500 and a step of 0.02,
            // any horizontal speed beyond 10 is set back to 10 with its sign kept, and vertical
            // speed is left alone.
            if (Mathf.Abs(myBody.velocity.x) > maxMovementSpeed * Time.fixedDeltaTime)
            {
                myBody.velocity = new Vector2(Mathf.Sign(myBody.velocity.x) * maxMovementSpeed * Time.fixedDeltaTime, myBody.velocity.y);
            }
        }

        private void HandlePhysics()
        {
            // All of this only happens on the ground; in the air, drag and gravity are set by the
            // jump, wall, fly and dash code.
            if (playerGrounded)
            {
                if (playerMovementState == PlayerMovementState.Stop)
                {
                    // Stop restores the initial gravity and drag that jumping, sliding and braking
                    // change.
                    InitializePhysicsProperties();
                }
                // While a bash shot is under way the braking drag is not applied, so it does not
                // cut the launch short.
                if (!bashAbilityShoot)
                {
                    TacklePlayerSliding();
                }
                // Jump buffering is re-armed on every grounded step; WallMechanics clears it while
                // the player is against a wall in the air.
                enableJumpBuffering = true;
            }
        }

        /// <summary>
        /// Grounded braking state machine: weak input or input against the current velocity plans a
        /// stop, linear drag then slows the body, and once the speed is small the stop restores the
        /// initial physics.
        /// </summary>
        public void TacklePlayerSliding()
        {
            bool directionChange = inputManager.GetHorizontalInput() > 0 && myBody.velocity.x < 0 ||
                                      inputManager.GetHorizontalInput() < 0 && myBody.velocity.x > 0;
            // Both operands are plain bools, so the non-short-circuit | gives the same result as
            // ||. Example: input 0.2 is under the 0.3 dead zone and plans a stop, as does input 1
            // while moving left.
            if (Mathf.Abs(inputManager.GetHorizontalInput()) < 0.3f | directionChange)
            {
                playerMovementState = PlayerMovementState.PlanToStop;
            }

            if (playerMovementState == PlayerMovementState.PlanToStop)
            {
                myBody.drag = linearDrag;
                // The body counts as stopped once its horizontal speed is at most 0.1.
                if (Mathf.Abs(myBody.velocity.x) <= 0.1f)
                {
                    playerMovementState = PlayerMovementState.Stop;
                }
            }
            if (playerMovementState == PlayerMovementState.Stop)
            {
                InitializePhysicsProperties();
            }
        }

        protected Vector2 GetPlayerDirection()
        {
            // Facing comes from the isFacingRight flag, not from the sign of the scale.
            return isFacingRight ? Vector2.right : Vector2.left;
        }

        protected float Ease(float speed, float deltaTime)
        {
            // Gives a fraction between 0 and 1 for positive inputs that grows with speed; for
            // example speed 10 and a step of 0.02 give 1 − e^(−0.2), about 0.181.
            return 1 - Mathf.Exp(-speed * deltaTime);
        }

        protected void FlipCharacter()
        {
            // The flag and the sign of the x scale are flipped together because other code reads
            // each of them; the z scale is always written as 1.
            isFacingRight = !isFacingRight;
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
        }

        /// <summary>
        /// Applies the normal collider shape once, then sets its flag so later calls do nothing
        /// until another shape clears it.
        /// </summary>
        private void SetNormalCollisionSettings()
        {
            if (!normalCollisionConfigured)
            {
                // Clearing the other shapes' flags makes the next crouch, slide or push call apply
                // its shape again.
                crouchCollisionConfigured = false;
                slideCollisionConfigured = false;
                pushCollisionConfigured = false;

                // Each collider type is changed only if that component is assigned; the edge
                // collider only gets an offset.
                if (capsuleCollider2D)
                {
                    if (normalDirection == NormalDirection.Vertical)
                    {
                        capsuleCollider2D.direction = CapsuleDirection2D.Vertical;
                    }
                    else
                    {
                        capsuleCollider2D.direction = CapsuleDirection2D.Horizontal;
                    }

                    capsuleCollider2D.offset = normalColliderOffset;
                    capsuleCollider2D.size = normalColliderSize;
                }
                if (boxCollider2D)
                {
                    boxCollider2D.offset = normalColliderOffset;
                    boxCollider2D.size = normalColliderSize;

                }
                if (edgeCollider2D)
                {
                    edgeCollider2D.offset = normalEdgeColliderOffset;
                }
                normalCollisionConfigured = true;
            }
        }

        private void SetNormalMovementSettings()
        {
            // Speed and its cap are set together, and only when the speed is not already the
            // normal value.
            if (movementSpeed != normalMovementSpeed)
            {
                movementSpeed = normalMovementSpeed;
                maxMovementSpeed = maxNormalMovementSpeed;
            }
        }

        private void InitializePhysicsProperties()
        {
            myBody.gravityScale = initialGravity;
            myBody.drag = initialLinearDrag;
        }

        /// <summary>
        /// Handles jump buffering and coyote time: a press is time-stamped, a landing inside the
        /// buffer window queues a jump, and a press in the air is still accepted while the coyote
        /// timer is above zero.
        /// </summary>
        private void PrepareJumpMechanics()
        {
            if (!allowJumpMechanics || isCurrentlySliding)
            {
                return;
            }

            // Time.time of the last jump press, read on landing by the buffer check below.
            if (inputManager.JumpInputPressed && !popedOfWall)
            {
                jumpBufferingTimer = Time.time;
            }
            if (popedOfWall)
            {
                // Setting the stamp to minus the window makes Time.time minus the stamp greater
                // than the window at any time after zero, so a press made after popping off a wall
                // never triggers the buffered jump.
                jumpBufferingTimer = -maxjumpBufferingTimer;
            }

            if (playerGrounded)
            {
                // Landing clears the pop-off flag that the wall code sets.
                popedOfWall = false;
                if (!hasPressedJumpInput)
                {
                    // While grounded, until a jump press is spent in the air, the coyote timer is
                    // held at its maximum. It only starts draining in the air, so a jump is still
                    // accepted for maxCoyoteTimer seconds after walking off a ledge.
                    coyoteTimer = maxCoyoteTimer;
                }
                // storeJumpCounter is refilled from jumpCounter on every grounded frame; each
                // double jump spends one.
                storeJumpCounter = jumpCounter;
                // Example: with a window of 0.2 s, a press at 5.00 s and a landing at 5.15 s give
                // 0.15 < 0.2, so a normal jump is queued and the stamp is cleared so the same
                // press cannot fire twice.
                if (allowJumpBuffering
                    && enableJumpBuffering
                    && Time.time - jumpBufferingTimer < maxjumpBufferingTimer
                )
                {
                    jumpBufferingTimer = -maxjumpBufferingTimer;
                    jumpType = JumpType.Normal;
                    canJump = true;
                }
                // Resets jumpForce on the ground because the slide jump multiplies it.
                jumpForce = normalJumpForce * Vector2.up;
            }
            else
            {
                if (!hasPressedJumpInput)
                {
                    // Drains only while airborne with no spent press; Jump sets the timer to 0 so
                    // a second press in the air is not taken as a coyote jump.
                    coyoteTimer -= Time.deltaTime;
                }
            }
            // Jumping is refused while pushing or pulling.
            if (inputManager.JumpInputPressed && coyoteTimer > 0f && !canPushAndPull)
            {
                // this will control if the user set jumpMechanics to NormalAndHold and wants to jump 
                // when if pressed jump input with small time.
                hasPressedJumpInput = true;
                jumpType = JumpType.Normal;
                canJump = true;
            }
        }

        /// <summary>
        /// Turns the queued jump into an impulse and, in the air, shapes gravity according to the
        /// configured jump mechanics.
        /// </summary>
        private void HandleDifferentJumpMechanics()
        {
            // No jump handling while flying, jetpacking, sliding, pushing or pulling, or during a
            // bash launch before gravity is applied again.
            if (!allowJumpMechanics
                || currentlyFlying
                || inputManager.JetpackInputHold
                || isCurrentlySliding
                || canPushAndPull
                || (bashAbilityShoot && !applyGravityAfterBash)
            )
            {
                return;
            }
            // canJump stays true until a Jump call gets past its own guards and clears it.
            if (canJump && jumpType == JumpType.Normal)
            {
                jumpForce = normalJumpForce * Vector2.up;
                Jump();
            }

            if (!playerGrounded)
            {
                // While aiming the bash ability in the air the body is held still, with gravity
                // and velocity set to zero every frame.
                if (allowBashAbility && bashAbilityAim && !bashAbilityShoot)
                {
                    myBody.gravityScale = 0;
                    myBody.velocity = Vector3.zero;
                    return;
                }
                // Air drag is removed so horizontal air control is not slowed.
                myBody.drag = 0;
                if (jumpMechanics == JumpMechanics.Normal)
                {
                    if (jumpType == JumpType.Normal)
                    {
                        myBody.gravityScale = initialGravity * gravityMultiplier;
                    }
                    if (hasPressedJumpInput)
                    {
                        hasPressedJumpInput = false;
                        return;
                    }
                }
                else if (jumpMechanics == JumpMechanics.NormalAndDoubleOrMore)
                {
                    if (jumpType == JumpType.Normal)
                    {
                        myBody.gravityScale = initialGravity * gravityMultiplier;
                    }
                    if (hasPressedJumpInput)
                    {
                        hasPressedJumpInput = false;
                    }
                    // Each extra press in the air spends one stored jump; with jumpCounter 2, two
                    // presses in the air are accepted before landing.
                    if (inputManager.JumpInputPressed && storeJumpCounter > 0)
                    {
                        if (allowWallMechanics)
                        {
                            // A press while a wall is ahead is left to the wall code instead of
                            // being used as a double jump.
                            if (WallCheck().collider != null)
                            {
                                return;
                            }
                        }
                        jumpType = JumpType.Double;
                        jumpForce = doubleJumpForce * Vector2.up;
                        storeJumpCounter--;
                        // Clearing isFalling lets the animator show the jump pose again for the
                        // double jump.
                        isFalling = false;
                        Jump();
                    }
                    if (jumpType == JumpType.Double)
                    {
                        myBody.gravityScale = initialGravity * gravityMultiplier;
                    }
                }
                else if (jumpMechanics == JumpMechanics.NormalAndHold)
                {
                    // Falling
                    if (myBody.velocity.y < 0 && jumpType == JumpType.Normal)
                    {
                        myBody.gravityScale = initialGravity * gravityMultiplier;
                    }
                    if (hasPressedJumpInput)
                    {
                        hasPressedJumpInput = false;
                    }
                    // releasing jump
                    if (myBody.velocity.y > 0 && !inputManager.JumpInputHold)
                    {
                        myBody.gravityScale = initialGravity * gravityMultiplier;
                    }
                    // holding jump
                    if (inputManager.JumpInputHold)
                    {
                        myBody.gravityScale = initialGravity * (gravityMultiplier / 2);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the current jumpForce as an impulse; it is refused while crouching or while the
        /// bash aim blocks jumping.
        /// </summary>
        private void Jump()
        {
            if (isCurrentlyCrouching || bashAbilityCanJumpAfterAim)
            {
                return;
            }
            canJump = false;
            coyoteTimer = 0;
            // Zeroing vertical speed first makes the jump height the same whether the body was
            // rising or falling.
            myBody.velocity = new Vector2(myBody.velocity.x, 0.0f);
            myBody.AddForce(jumpForce, ForceMode2D.Impulse);
        }

        /// <summary>
        /// Animator parameters are set only when animatedPlayer is on, and each group only when its
        /// feature is allowed.
        /// </summary>
        private void HandlePlayerAnimations()
        {
            if (!animatedPlayer)
            {
                return;
            }
            if (canMove)
            {
                playerAnimator.SetBool(AnimationsParameters.playerMove, playerGrounded & !canPushAndPull & Mathf.Abs(inputManager.GetHorizontalInput()) > 0.05f);
            }
            if (allowWallMechanics)
            {
                playerAnimator.SetBool(AnimationsParameters.playerWallSlide, !playerGrounded && isWallSliding);
            }
            if (playerGrounded)
            {
                if (allowJumpMechanics)
                {
                    playerAnimator.SetBool(AnimationsParameters.playerJump, false);
                    playerAnimator.SetBool(AnimationsParameters.playerFall, false);
                    // Landing clears the falling latch set while airborne.
                    isFalling = false;
                }
                if (allowCrouching)
                {
                    playerAnimator.SetBool(AnimationsParameters.playerCrouch, isCurrentlyCrouching);
                }
                if (allowSliding)
                {
                    playerAnimator.SetBool(AnimationsParameters.playerSlide, isCurrentlySliding);
                }
                if (allowPushAndPull)
                {
                    if (currentlyPushing)
                    {
                        playerAnimator.SetBool(AnimationsParameters.playerPushIdle, true);
                        // Push direction is 1 when the input agrees with the facing (pushing), −1
                        // when it opposes it (pulling) and 0 with no input.
                        if ((inputManager.GetHorizontalInput() > 0 && GetPlayerDirection() == Vector2.right) ||
                            (inputManager.GetHorizontalInput() < 0 && GetPlayerDirection() == Vector2.left))
                        {
                            playerAnimator.SetInteger(AnimationsParameters.playerPushDir, 1);
                        }
                        if ((inputManager.GetHorizontalInput() > 0 && GetPlayerDirection() == Vector2.left) ||
                            (inputManager.GetHorizontalInput() < 0 && GetPlayerDirection() == Vector2.right))
                        {
                            playerAnimator.SetInteger(AnimationsParameters.playerPushDir, -1);
                        }
                        if (inputManager.GetHorizontalInput() == 0)
                        {
                            playerAnimator.SetInteger(AnimationsParameters.playerPushDir, 0);
                            // break the method.
                            return;
                        }
                    }
                    else
                    {
                        playerAnimator.SetInteger(AnimationsParameters.playerPushDir, 0);
                        playerAnimator.SetBool(AnimationsParameters.playerPushIdle, false);
                        return;
                    }
                }
            }
            else
            {
                if (allowJumpMechanics)
                {
                    if (isWallSliding)
                    {
                        // A wall slide suppresses the jump pose.
                        jumpAnimationFlag = false;
                    }
                    else
                    {
                        jumpAnimationFlag = true;
                    }
                    // isFalling latches on the first frame with downward speed and stays set until
                    // landing or a double jump clears it.
                    if (myBody.velocity.y < 0)
                    {
                        isFalling = true;
                    }
                    if (isFalling)
                    {
                        playerAnimator.SetBool(AnimationsParameters.playerJump, false);
                        playerAnimator.SetBool(AnimationsParameters.playerFall, true);
                    }
                    if (animatedPlayer)
                    {
                        // The jump pose shows only while rising and before falling has started.
                        playerAnimator.SetBool(AnimationsParameters.playerJump, jumpAnimationFlag && !isFalling && myBody.velocity.y > 0);
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per rendered frame and only on the ground, not while crouching.
        /// </summary>
        private void Sprint()
        {
            if (!allowSprinting || !playerGrounded || isCurrentlyCrouching)
            {
                return;
            }
            if (inputManager.SprintInputHold)
            {
                if (animatedPlayer)
                {
                    playerAnimator.SetFloat(AnimationsParameters.playerRunSpeed, RunAnimationSpeed);
                }

                // The speed moves toward its target by a Lerp each frame while the cap switches at
                // once; for example a factor of 0.1 takes 400 toward 800 as 440, then 476.
                if (movementSpeed != sprintingSpeed)
                {
                    movementSpeed = Mathf.Lerp(movementSpeed, sprintingSpeed, sprintingSmoothingTime);
                    maxMovementSpeed = maxSprintingSpeed;
                }
            }
            else
            {
                if (animatedPlayer)
                {
                    playerAnimator.SetFloat(AnimationsParameters.playerRunSpeed, 1f);
                }
                // The speed is not changed while pushing or pulling, so the push speed stays in
                // force.
                if (movementSpeed != normalMovementSpeed && !canPushAndPull)
                {
                    movementSpeed = Mathf.Lerp(movementSpeed, normalMovementSpeed, sprintingSmoothingTime);
                    maxMovementSpeed = maxNormalMovementSpeed;
                }
            }
        }

        /// <summary>
        /// Circle above the head at a world-space offset, so flipping the character does not move
        /// it.
        /// </summary>
        private bool CheckIfObjectAboveWhileCrouching()
        {
            if (Physics2D.OverlapCircle(transform.position + Vector3.up * crouchAboveHeadCircleYOffset, crouchAboveHeadCircleRadius, crouchAboveHeadLayer))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The crouch shape is marked done only when nothing is above the head, so under a low
        /// ceiling it is applied again on each call.
        /// </summary>
        private void SetCrouchCollisionSettings()
        {
            if (!crouchCollisionConfigured)
            {
                if (!CheckIfObjectAboveWhileCrouching())
                {
                    normalCollisionConfigured = false;
                }

                if (capsuleCollider2D)
                {
                    if (crouchDirection == CrouchDirection.Vertical)
                    {
                        capsuleCollider2D.direction = CapsuleDirection2D.Vertical;
                    }
                    else
                    {
                        capsuleCollider2D.direction = CapsuleDirection2D.Horizontal;
                    }

                    capsuleCollider2D.offset = crouchColliderOffset;
                    capsuleCollider2D.size = crouchColliderSize;
                }
                if (boxCollider2D)
                {
                    boxCollider2D.offset = crouchColliderOffset;
                    boxCollider2D.size = crouchColliderSize;

                }
                if (edgeCollider2D)
                {
                    edgeCollider2D.offset = edgeColliderOffsetCrouch;
                }

                if (!CheckIfObjectAboveWhileCrouching())
                {
                    crouchCollisionConfigured = true;
                }
            }
        }

        private void SetCrouchMovementSettings()
        {
            // Speed and its cap are set together, and only when the speed is not already the
            // crouch value.
            if (movementSpeed != crouchSpeed)
            {
                movementSpeed = crouchSpeed;
                maxMovementSpeed = maxCrouchSpeed;
            }
        }

        /// <summary>
        /// Only for characters without an Animator: the graphics child is scaled and moved once,
        /// until UnSquishCharacterCrouch runs; a scale pair or position pair that is all zero is
        /// skipped.
        /// </summary>
        private void SquishCharacterCrouch()
        {
            if (!animatedPlayer && !crouchSquichCharacter)
            {
                if (Mathf.Abs(characterXScaleCrouch) > 0 || Mathf.Abs(characterYScaleCrouch) > 0)
                {
                    graphicsChild.localScale = new Vector3(characterXScaleCrouch, characterYScaleCrouch, 1);
                }
                if (Mathf.Abs(characterXPositionCrouch) > 0 || Mathf.Abs(characterYPositionCrouch) > 0)
                {
                    graphicsChild.localPosition = new Vector3(characterXPositionCrouch, characterYPositionCrouch, 1);
                }
                crouchSquichCharacter = true;
            }
        }

        private void UnSquishCharacterCrouch()
        {
            // Puts the graphics child back to the stored base scale and position once, then clears
            // the flag so it does not repeat.
            if (!animatedPlayer && crouchSquichCharacter)
            {
                graphicsChild.localScale = new Vector3(characterXScale, characterYScale, 1);
                graphicsChild.localPosition = new Vector3(characterXPosition, characterYPosition, 1);
                crouchSquichCharacter = false;
            }
        }

        /// <summary>
        /// Runs in FixedUpdate, only on the ground, not while sliding or holding sprint.
        /// </summary>
        private void Crouch()
        {
            if (!allowCrouching || !playerGrounded || isCurrentlySliding || inputManager.SprintInputHold)
            {
                return;
            }

            // Holding crouch starts a crouch; releasing it ends the crouch only when nothing is
            // above the head, so the player stays low under a ceiling.
            if (inputManager.CrouchInputHold)
            {
                isCurrentlyCrouching = true;
            }
            else if (!CheckIfObjectAboveWhileCrouching())
            {
                isCurrentlyCrouching = false;
            }
            if (isCurrentlyCrouching)
            {
                SquishCharacterCrouch();
                SetCrouchCollisionSettings();
                SetCrouchMovementSettings();
                // Moves the ground probe to the crouched edge collider's height so the check
                // follows the lowered shape.
                groundCheckStartPos = new Vector3(groundCheckStartPos.x, edgeColliderOffsetCrouch.y, groundCheckStartPos.z);
            }
            else
            {
                UnSquishCharacterCrouch();
                // Clearing the flag first makes the normal shape apply again on every grounded
                // step spent not crouching, which also clears the other shapes' flags.
                normalCollisionConfigured = false;
                SetNormalCollisionSettings();
                groundCheckStartPos = storeGroundCheckStartPos;

                // While pushing or pulling, the push speed set by PushAndPull is kept.
                if (!canPushAndPull)
                {
                    SetNormalMovementSettings();
                }
            }
        }

        private bool CheckIfObjectAboveWhileSliding()
        {
            if (Physics2D.OverlapCircle(transform.position + Vector3.up * slideAboveHeadCircleYOffset, slideAboveHeadCircleRadius, slideAboveHeadLayer))
            {
                return true;
            }
            return false;
        }

        private void SetSlideCollisionSettings()
        {
            if (!slideCollisionConfigured)
            {
                if (!CheckIfObjectAboveWhileSliding())
                {
                    normalCollisionConfigured = false;
                }

                if (capsuleCollider2D)
                {
                    if (slideDirection == SlideDirection.Vertical)
                    {
                        capsuleCollider2D.direction = CapsuleDirection2D.Vertical;
                    }
                    else
                    {
                        capsuleCollider2D.direction = CapsuleDirection2D.Horizontal;
                    }

                    capsuleCollider2D.offset = slideColliderOffset;
                    capsuleCollider2D.size = slideColliderSize;
                }
                if (boxCollider2D)
                {
                    boxCollider2D.offset = slideColliderOffset;
                    boxCollider2D.size = slideColliderSize;

                }
                if (edgeCollider2D)
                {
                    edgeCollider2D.offset = edgeColliderOffsetSlide;
                }

                if (!CheckIfObjectAboveWhileSliding())
                {
                    slideCollisionConfigured = true;
                }
            }
        }

        /// <summary>
        /// Called each rendered frame while sliding: an impulse along the facing scaled by
        /// deltaTime (force 50 and 0.016 s give 0.8), with gravity and drag replaced by the slide
        /// values.
        /// </summary>
        private void SlidePhysicsUpdate()
        {
            myBody.AddForce(slidingForce * Time.deltaTime * GetPlayerDirection(), ForceMode2D.Impulse);
            myBody.gravityScale = slidingGravityMultiplier;
            myBody.drag = slidingLinearDrag;
        }

        private void SquishCharacterSlide()
        {
            if (!animatedPlayer && !slideSquichCharacter)
            {
                if (Mathf.Abs(characterXScaleSlide) > 0 || Mathf.Abs(characterYScaleSlide) > 0)
                {
                    graphicsChild.localScale = new Vector3(characterXScaleSlide, characterYScaleSlide, 1);
                }
                if (Mathf.Abs(characterXPositionSlide) > 0 || Mathf.Abs(characterYPositionSlide) > 0)
                {
                    graphicsChild.localPosition = new Vector3(characterXPositionSlide, characterYPositionSlide, 1);
                }
                slideSquichCharacter = true;
            }
        }

        /// <summary>
        /// Puts the graphics child back to the stored base scale and position once, then clears the
        /// flag so it does not repeat.
        /// </summary>
        private void UnSquishCharacterSlide()
        {
            if (!animatedPlayer && slideSquichCharacter)
            {
                graphicsChild.localScale = new Vector3(characterXScale, characterYScale, 1);
                graphicsChild.localPosition = new Vector3(characterXPosition, characterYPosition, 1);
                slideSquichCharacter = false;
            }
        }

        /// <summary>
        /// Runs in Update; a slide needs the ground, the slide input held and horizontal input
        /// beyond 0.05, and it continues under a low ceiling even after the input is released.
        /// </summary>
        private void Slide()
        {
            if (!allowSliding)
            {
                return;
            }

            // Leaving the ground or crouching ends the slide; a slide jump sets
            // unSquishAfterJumpFromSliding so the graphics are restored once the player is
            // airborne.
            if (!playerGrounded || isCurrentlyCrouching)
            {
                isCurrentlySliding = false;
                if (unSquishAfterJumpFromSliding)
                {
                    UnSquishCharacterSlide();
                    unSquishAfterJumpFromSliding = false;
                }
                // Holding slide in the air turns the slide pose off and restores the normal
                // collider.
                if (inputManager.SlideInputHold && !isCurrentlyCrouching)
                {
                    if (animatedPlayer)
                    {
                        playerAnimator.SetBool(AnimationsParameters.playerSlide, false);
                    }
                    SetNormalCollisionSettings();
                    if (playerMovementState == PlayerMovementState.Stop)
                    {
                        InitializePhysicsProperties();
                    }
                }
                return;
            }
            if (inputManager.SlideInputHold && Mathf.Abs(inputManager.GetHorizontalInput()) > 0.05f)
            {
                isCurrentlySliding = true;
            }
            else if (!CheckIfObjectAboveWhileSliding())
            {
                isCurrentlySliding = false;
            }

            if (isCurrentlySliding)
            {
                // PrepareJumpMechanics and HandleDifferentJumpMechanics both skip while sliding,
                // so this is the only way to jump out of a slide, and it needs clear space above
                // the head.
                if (inputManager.JumpInputPressed && !CheckIfObjectAboveWhileSliding())
                {
                    isCurrentlySliding = false;
                    unSquishAfterJumpFromSliding = true;

                    // move player a little forward.
                    jumpForce *= jumpForceAfterSlidingMultiplier;
                    Jump();
                }
                SquishCharacterSlide();
                SetSlideCollisionSettings();
                SlidePhysicsUpdate();
                // The slide also places the ground probe at the crouch edge collider's height.
                groundCheckStartPos = new Vector3(groundCheckStartPos.x, edgeColliderOffsetCrouch.y, groundCheckStartPos.z);
            }
            else
            {
                UnSquishCharacterSlide();
                SetNormalCollisionSettings();
                groundCheckStartPos = storeGroundCheckStartPos;

                if (playerMovementState == PlayerMovementState.Stop)
                {
                    InitializePhysicsProperties();
                }
            }
        }

        /// <summary>
        /// Applies the push collider shape once, with no check for objects above the head.
        /// </summary>
        private void SetPushCollisionSettings()
        {
            if (!pushCollisionConfigured)
            {
                normalCollisionConfigured = false;

                if (capsuleCollider2D)
                {
                    if (pushDirection == PushDirection.Vertical)
                    {
                        capsuleCollider2D.direction = CapsuleDirection2D.Vertical;
                    }
                    else
                    {
                        capsuleCollider2D.direction = CapsuleDirection2D.Horizontal;
                    }

                    capsuleCollider2D.offset = pushColliderOffset;
                    capsuleCollider2D.size = pushColliderSize;
                }
                if (boxCollider2D)
                {
                    boxCollider2D.offset = pushColliderOffset;
                    boxCollider2D.size = pushColliderSize;

                }
                if (edgeCollider2D)
                {
                    edgeCollider2D.offset = edgeColliderOffsetPush;
                }

                pushCollisionConfigured = true;
            }
        }

        private void SetPushAndPullMovementSettings()
        {
            // Speed and its cap are set together, and only when the speed is not already the push
            // value.
            if (movementSpeed != pushAndPullMovementSpeed)
            {
                movementSpeed = pushAndPullMovementSpeed;
                maxMovementSpeed = pushAndPullMaxMovementSpeed;
            }
        }

        /// <summary>
        /// Joins the target object to the player with its FixedJoint2D; the object must carry both
        /// a FixedJoint2D and a Rigidbody2D, and both are fetched only when neither cached
        /// reference is set.
        /// </summary>
        private void SetPushAndPullPhysicsSettings(GameObject obj)
        {
            if (!PushAndPullFixedJoint2DRef && !PushAndPullFixedRigidbody2DRef)
            {
                PushAndPullFixedJoint2DRef = obj.GetComponent<FixedJoint2D>();
                PushAndPullFixedRigidbody2DRef = obj.GetComponent<Rigidbody2D>();
            }

            PushAndPullFixedJoint2DRef.enabled = true;
            PushAndPullFixedJoint2DRef.connectedBody = myBody;
            // The attached object gets fixed rotation, mass 1 and gravity scale 1 while it is
            // being moved.
            PushAndPullFixedRigidbody2DRef.constraints = RigidbodyConstraints2D.FreezeRotation;
            PushAndPullFixedRigidbody2DRef.mass = 1f;
            PushAndPullFixedRigidbody2DRef.gravityScale = 1f;
        }

        /// <summary>
        /// Detaches the object, giving back the configured default mass, gravity scale and free
        /// rotation, then disconnects and disables the joint.
        /// </summary>
        private void SetBackPushAndPullPhysicsSettings(GameObject obj)
        {
            if (!PushAndPullFixedJoint2DRef && !PushAndPullFixedRigidbody2DRef)
            {
                PushAndPullFixedJoint2DRef = obj.GetComponent<FixedJoint2D>();
                PushAndPullFixedRigidbody2DRef = obj.GetComponent<Rigidbody2D>();
            }

            PushAndPullFixedRigidbody2DRef.mass = objectDefaultMass;
            PushAndPullFixedRigidbody2DRef.gravityScale = objectDefaultGravityScale;
            PushAndPullFixedRigidbody2DRef.constraints = RigidbodyConstraints2D.None;
            PushAndPullFixedJoint2DRef.connectedBody = null;
            PushAndPullFixedJoint2DRef.enabled = false;
        }

        /// <summary>
        /// A ray from the player in the facing direction finds a tagged object; holding the push
        /// input joins it and releasing detaches it.
        /// </summary>
        private void PushAndPull()
        {
            if (!allowPushAndPull)
            {
                return;
            }
            Physics2D.queriesStartInColliders = false;
            // The ray starts at the player's position raised by pushAndPullPlayerYPosStartRay; the
            // z value of 1 does not affect a 2D cast.
            pushAndPullHitResult = Physics2D.Raycast(
                new Vector3(transform.position.x, (transform.position.y + pushAndPullPlayerYPosStartRay), 1f),
                GetPlayerDirection(),
                pushAndPullRayLineLength,
                pushAndPullLayerMask);

            // The first tagged hit is stored and kept until the push input is released, so later
            // hits do not replace it.
            if (pushAndPullHitResult && pushAndPullHitResult.collider.gameObject.CompareTag(pushAndPullObjectTag) && !setPushAndPullHitObject)
            {
                setPushAndPullHitObject = true;
                canPushAndPull = true;
                pushAndPullPhysicsSettingsControl = true;
                pushAndPullHitObject = pushAndPullHitResult.collider.gameObject;
            }
            // Losing the ray hit clears the cached components and returns; the next call fetches
            // them again from the stored pushAndPullHitObject.
            if (!pushAndPullHitResult && pushAndPullPhysicsSettingsControl)
            {
                // this will help to set back physics properties to scriptable object.
                // because user may change the object mass, gravityscale and constraints.
                // When user will set another object to pull, then code will always check if
                // pushAndPullHitResult isnt exist then it will set back scriptable object physics properties to default.
                pushAndPullPhysicsSettingsControl = false;
                PushAndPullFixedJoint2DRef = null;
                PushAndPullFixedRigidbody2DRef = null;
                return;
            }

            if (canPushAndPull)
            {
                if (inputManager.PushAndPullInputHold)
                {
                    if (animatedPlayer)
                    {
                        // The push collider shape is used only for animated characters.
                        SetPushCollisionSettings();
                    }
                    currentlyPushing = true;
                    SetPushAndPullPhysicsSettings(pushAndPullHitObject);
                    SetPushAndPullMovementSettings();

                }
                else
                {
                    if (animatedPlayer)
                    {
                        SetNormalCollisionSettings();
                    }
                    currentlyPushing = false;
                    canPushAndPull = false;
                    setPushAndPullHitObject = false;
                    SetBackPushAndPullPhysicsSettings(pushAndPullHitObject);
                    SetNormalMovementSettings();

                }
            }
        }

        /// <summary>
        /// Casts from the player's position raised by wallRayYOffset in the facing direction; the
        /// hit is also kept in wallCheckHitInfo, and callers test it through its collider or its
        /// bool conversion.
        /// </summary>
        private RaycastHit2D WallCheck()
        {
            Physics2D.queriesStartInColliders = false;
            wallCheckHitInfo = Physics2D.Raycast(
                new Vector3(transform.position.x, (transform.position.y + wallRayYOffset), 1f),
                GetPlayerDirection() == Vector2.right ? Vector2.right : -Vector2.right,
                wallRayLength,
                wallCheckLayer
                );
            return wallCheckHitInfo;
        }

        private void WallJumpHandler()
        {
            // Sets velocity directly away from the held input: with input 1 against a right-hand
            // wall and wallJumpVelocity (8, 12) the result is (−8, 12).
            myBody.velocity = new Vector2(-inputManager.GetHorizontalInput() * wallJumpVelocity.x, wallJumpVelocity.y);
            // wallJumpingDirection is minus the scale x recorded during the wall slide, so the
            // character turns away from the wall; this holds for any scale magnitude.
            if (transform.localScale.x != wallJumpingDirection)
            {
                FlipCharacter();
            }
        }
        private void PopOfWallHandler()
        {
            // Reflect to opposite direction when jumping/poping off the wall.
            Vector2 reflectDir = Vector2.Reflect(new Vector2(GetPlayerDirection().x, GetPlayerDirection().y + 1), WallCheck().normal);
            myBody.velocity = Vector2.zero;
            myBody.AddForce(popOfWallInstantForce * Time.deltaTime * reflectDir, ForceMode2D.Impulse);
            // The flag makes this happen once until landing and also cancels jump buffering.
            popedOfWall = true;
        }

        /// <summary>
        /// Runs in Update; only acts in the air against a wall while falling, where it covers wall
        /// sliding, wall jumping and popping off.
        /// </summary>
        private void WallMechanics()
        {
            if (!allowWallMechanics)
            {
                return;
            }

            if (WallCheck().collider == null || playerGrounded)
            {
                isWallSliding = false;
                if (playerGrounded)
                {
                    // The armed wall jump is cleared only on landing, not when merely leaving the
                    // wall.
                    canWallJump = false;
                }
                return;
            }

            // No buffered ground jump while against a wall; HandlePhysics re-arms buffering on the
            // ground.
            enableJumpBuffering = false;
            if (myBody.velocity.y < 0)
            {
                // A wall slide needs input toward the wall beyond 0.05.
                if ((GetPlayerDirection() == Vector2.right && inputManager.GetHorizontalInput() > 0.05f)
                  || (GetPlayerDirection() == Vector2.left && inputManager.GetHorizontalInput() < -0.05f))
                {
                    isWallSliding = true;
                }
                else
                {
                    isWallSliding = false;
                }

                if (isWallSliding)
                {
                    // Fall speed is clamped to wallSlidingSpeed scaled by deltaTime; for example
                    // 300 and 0.016 give at most 4.8 downward.
                    myBody.velocity = new Vector2(myBody.velocity.x, Mathf.Clamp(myBody.velocity.y, -wallSlidingSpeed * Time.deltaTime, float.MaxValue));
                    wallJumpingDirection = -transform.localScale.x;
                    if (inputManager.JumpInputPressed && allowWallJumping)
                    {
                        canWallJump = true;
                        isWallSliding = false;
                    }
                    else
                    {
                        canWallJump = false;
                        // Each sliding frame without a jump press sets popedOfWall, so the pop-off
                        // below does not happen after a wall slide until the player lands.
                        popedOfWall = true;
                    }
                }

                // With a wall jump armed, a press performs it; without a press the rest of the
                // method is skipped.
                if (canWallJump)
                {
                    if (inputManager.JumpInputPressed)
                    {
                        WallJumpHandler();
                    }
                    else
                    { return; }
                }

                if (!allowWallPoping)
                {
                    return;
                }

                // Falling against a wall without pressing toward it or jumping pushes the player
                // off once.
                if (!inputManager.JumpInputPressed && !isWallSliding && !popedOfWall)
                {
                    PopOfWallHandler();
                }
            }
        }

        /// <summary>
        /// Runs in FixedUpdate; while the climb input is held at a wall, gravity is removed and
        /// vertical input sets the climbing velocity.
        /// </summary>
        private void WallClimbing()
        {
            if (!allowWallClimbing)
            {
                return;
            }

            // Return if there is not any wall.
            if (WallCheck().collider == null)
            {
                // The hold flag is cleared when no wall is ahead, so climbing must be started
                // again at the next wall.
                inputManager.WallClimpingInputHold = false;
                return;
            }

            // Wall Climping movement handling.
            if (inputManager.WallClimpingInputHold)
            {
                LedgeAuto();
                isWallSliding = false;
                // Setting popedOfWall blocks the pop-off and cancels jump buffering while
                // climbing.
                popedOfWall = true;

                myBody.gravityScale = 0;
                if (inputManager.GetVerticalInput() > 0.05f)
                {
                    // Climb speed is wallClimbingSpeed times Ease: 200 with smoothing 10 and a
                    // step of 0.02 gives about 36 upward, and horizontal speed is zeroed.
                    myBody.velocity = new Vector2(0,
                    wallClimbingSpeed * Ease(wallClimbingSmoothing, Time.fixedDeltaTime));
                }
                else if (inputManager.GetVerticalInput() < -0.05f)
                {
                    myBody.velocity = new Vector2(0,
                    -wallClimbingSpeed * Ease(wallClimbingSmoothing, Time.fixedDeltaTime));
                }
                else
                {
                    myBody.velocity = Vector2.zero;
                }

                // Pressing away from the wall brings back airborne gravity so the player drops
                // off.
                if ((inputManager.GetHorizontalInput() > 0.05f && GetPlayerDirection() == Vector2.left) ||
                    (inputManager.GetHorizontalInput() < -0.05f && GetPlayerDirection() == Vector2.right))
                {
                    myBody.gravityScale = initialGravity * gravityMultiplier;
                    return;
                }
            }
        }

        /// <summary>
        /// A second, higher ray checks for the top of the wall: when the wall ray hits and the
        /// ledge ray does not, the player is moved up onto the ledge.
        /// </summary>
        private void LedgeAuto()
        {
            RaycastHit2D checkLedge = Physics2D.Raycast(
                new Vector3(transform.position.x, (transform.position.y + wallLedgeRayYOffset), 1f),
                GetPlayerDirection() == Vector2.right ? Vector2.right : -Vector2.right,
                wallRayLength,
                wallCheckLayer
            );

            if (WallCheck().collider && !checkLedge.collider)
            {
                // The vertical move is the ledge ray's offset plus
                // maxWallLedgeHeightExtendedValue.
                float heightSum = wallLedgeRayYOffset + maxWallLedgeHeightExtendedValue;
                // The horizontal move is half of the wall object's pivot x in the player's local
                // space, negated when facing left.
                float divideX = transform.InverseTransformPoint(WallCheck().collider.gameObject.transform.position).x / 2f;
                Vector2 PlayerDirVector = GetPlayerDirection() == Vector2.right ? new(divideX, heightSum) : new(-divideX, heightSum);

                Vector2 ledgeTeleportPositionTarget = (Vector2)transform.position + PlayerDirVector;
                transform.position = ledgeTeleportPositionTarget;
            }
        }

        /// <summary>
        /// FreeFly lifts the player while the fly input is held, then switches to gravity-free
        /// steering; Jetpack moves the player with its own velocity while the jetpack input is
        /// held.
        /// </summary>
        private void FlyAndJetpack()
        {
            if (!allowFly)
            {
                return;
            }
            if (flyType == FlyType.FreeFly)
            {
                if (inputManager.FlyInputHold && !playerFlyInAir)
                {
                    if (animatedPlayer)
                    {
                        playerAnimator.SetBool(AnimationsParameters.playerElevate, true);
                    }
                    // Each step the fly input is held adds elevationSpeed times the step to
                    // vertical speed.
                    myBody.velocity += new Vector2(0, elevationSpeed * Time.fixedDeltaTime);
                    if (inputManager.FlyInputReleased)
                    {
                        playerFlyInAir = true;
                    }
                    elevationTime += Time.fixedDeltaTime;
                    // Lift ends after maxElevationTime; with 1 s and a step of 0.02 that is after
                    // about 50 steps.
                    if (elevationTime > maxElevationTime)
                    {
                        playerFlyInAir = true;
                        elevationTime = 0;
                    }
                }
                else if (playerFlyInAir)
                {
                    currentlyFlying = true;
                    myBody.gravityScale = 0;
                    // Input is normalized, so diagonals fly at the same speed as straight lines,
                    // and zero input gives zero velocity.
                    flyDir = ((Vector2.right * inputManager.GetHorizontalInput()) + (Vector2.up * inputManager.GetVerticalInput()));
                    flyDir.Normalize();
                    myBody.velocity = flySpeed * Time.deltaTime * flyDir;

                    if (flyDir == Vector2.zero)
                    {
                        // Wiggle character as idling.
                        if (allowWiggleInAir)
                        {
                            // A new wiggle coroutine is started on each physics step without
                            // input, so several may run at once.
                            StartCoroutine(WiggleInAir());
                        }
                        if (Mathf.Abs(GetPlayerDirection().x) > 0)
                        {
                            transform.rotation = Quaternion.identity;
                        }
                        canFireWhileFlying = true;
                    }
                    else if (flyDir.x != 0)
                    {
                        // The body is turned so its up axis points along the flight: input (1, 0)
                        // gives 0°, and a rotation of −90°. Straight up or down input leaves the
                        // rotation unchanged.
                        flyDirectionAngle = Mathf.Atan2(flyDir.y, flyDir.x) * Mathf.Rad2Deg;
                        transform.rotation = Quaternion.Euler(0, 0, flyDirectionAngle - 90f);
                        canFireWhileFlying = false;
                    }
                }
                // Landing ends free flight and resets the lift timer.
                if (playerGrounded)
                {
                    playerFlyInAir = false;
                    elevationTime = 0;
                    if (animatedPlayer)
                    {
                        playerAnimator.SetBool(AnimationsParameters.playerElevate, false);
                    }
                    currentlyFlying = false;
                }
            }
            else
            {
                if (inputManager.JetpackInputHold)
                {
                    if (!jetpackProccessing)
                    {
                        jetpackProccessing = true;
                    }
                    // Tilts the body against the facing by jetpackRotationMultiplier degrees;
                    // facing right with 15 gives −15°.
                    transform.rotation = Quaternion.Euler(0, 0, GetPlayerDirection().x * -jetpackRotationMultiplier);
                    if (jetpackMovementDirection == JetpackMovementDirection.Right)
                    {
                        // Set player facing right and don't allow player to turn around.
                        // Because player may turn around / flip while jetpacking.
                        // and may cause jetpack rotation issues.
                        if (!isFacingRight)
                        {
                            // Jetpacking Right forces the hero to face right by flipping the scale
                            // directly, so the tilt sign from GetPlayerDirection stays fixed.
                            isFacingRight = true;
                            // The scale is flipped directly rather than through FlipCharacter,
                            // while the flag is set to true.
                            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
                        }
                        // In Right mode only positive input moves the player; any other input
                        // gives 0.
                        jetpackHorizontalMovementDirection = inputManager.GetHorizontalInput() > 0 ?
                        inputManager.GetHorizontalInput() : 0f * flyHorizontalSpeed;
                    }
                    else
                    {
                        jetpackHorizontalMovementDirection = inputManager.GetHorizontalInput();
                    }
                    // Vertical speed is the sine of frequency degrees times flyVerticalSpeed and
                    // deltaTime; 90 gives the full speed and 30 gives half.
                    myBody.velocity = new Vector2(jetpackHorizontalMovementDirection * flyHorizontalSpeed * Time.deltaTime, Mathf.Sin(Mathf.Deg2Rad * frequency) * flyVerticalSpeed * Time.deltaTime);

                    if (animatedPlayer)
                    {
                        playerAnimator.SetBool(AnimationsParameters.playerElevate, true);
                    }
                }
                else if (!playerGrounded && jetpackProccessing)
                {
                    transform.rotation = Quaternion.identity;
                    // After the jetpack is released in the air, gravity scale is set to
                    // gravityMultiplierWhileFalling itself, not multiplied by the initial gravity.
                    myBody.gravityScale = gravityMultiplierWhileFalling;
                    if (animatedPlayer)
                    {
                        playerAnimator.SetBool(AnimationsParameters.playerElevate, false);
                    }
                }
                if (playerGrounded)
                {
                    jetpackProccessing = false;
                }
            }
        }

        /// <summary>
        /// Moves the body up, then down by the same amount after equal waits, so the net move is
        /// zero.
        /// </summary>
        private IEnumerator WiggleInAir()
        {
            yield return new WaitForSeconds(maxWiggleInAirSwitchTime);
            transform.Translate(amplitude * Mathf.Sin(wiggleAmountInAir * Mathf.Deg2Rad) * Time.fixedDeltaTime * Vector2.up);

            yield return new WaitForSeconds(maxWiggleInAirSwitchTime);
            transform.Translate(-amplitude * Mathf.Sin(wiggleAmountInAir * Mathf.Deg2Rad) * Time.fixedDeltaTime * Vector2.up);
        }

        /// <summary>
        /// Takes an afterimage from the pool by the item's name and records where it was placed;
        /// with none free, nothing is placed.
        /// </summary>
        private void GetDashEffectFromPool()
        {
            dashEffectRef = Pool.instance.Get(DashEffectItem.name);
            if (!dashEffectRef)
            {
                return;
            }
            dashEffectRef.transform.position = transform.position;
            lastImageXPos = transform.position.x;
            lastImageYPos = transform.position.y;
        }

        /// <summary>
        /// Places a new afterimage each time the player has moved more than
        /// dashEffectDistanceBetweenImages on either axis since the last one.
        /// </summary>
        private void DashEffect()
        {
            if (enableDashAfterEffect || enableDashAfterEffectBashAbility)
            {
                if (!dashEffectRef)
                {
                    GetDashEffectFromPool();
                    return;
                }
                if (dashCounterInAir <= 2)
                {
                    if (Mathf.Abs(transform.position.x - lastImageXPos) > dashEffectDistanceBetweenImages
                        || Mathf.Abs(transform.position.y - lastImageYPos) > dashEffectDistanceBetweenImages
                        )
                    {
                        // The first spacing reached after a blocked dash press raises the counter
                        // to 3, which stops afterimages until the counter is reset on landing.
                        if (disableDashEffect)
                        {
                            dashCounterInAir = 3;
                            return;
                        }
                        GetDashEffectFromPool();
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Runs in FixedUpdate: a held dash input starts a dash once the cooldown has passed,
        /// movement input is blocked during it, and everything is reset after maxDashTime.
        /// </summary>
        private void Dash()
        {
            if (!allowDashing)
            {
                return;
            }
            if (playerGrounded)
            {
                // Landing resets the air dash count and turns off dashing in the air.
                dashCounterInAir = 1;
                disableDashEffect = false;
                canDashInAir = false;
            }

            dashCoolDown += Time.fixedDeltaTime;
            // The cooldown grows every step; with 1 s and a step of 0.02 a new dash can start
            // about 51 steps after the last one ended.
            if (inputManager.DashInputHold && dashCoolDown > maxDashCoolDown)
            {
                isCurrentlyDashing = true;
            }

            if (isCurrentlyDashing)
            {
                dashTime += Time.fixedDeltaTime;
                canMove = false;

                // Dash on ground.
                if (playerGrounded)
                {
                    if (dashType == DashType.Horizontal)
                    {
                        // A horizontal ground dash moves along the facing with vertical speed
                        // zeroed.
                        myBody.velocity = new Vector2(GetPlayerDirection().x * dashSpeed, 0);
                    }
                    else if (Mathf.Abs(inputManager.GetHorizontalInput()) != 0 || Mathf.Abs(inputManager.GetVerticalInput()) != 0)
                    {
                        dashDir = ((Vector2.right * inputManager.GetHorizontalInput()) + (Vector2.up * inputManager.GetVerticalInput()));
                        dashDir.Normalize();
                        myBody.velocity = dashDir * dashSpeed;
                    }
                    DashEffect();
                }
                else
                // Dash on air.
                {
                    // The air dash runs only while canDashInAir is true and clears it, so it fires
                    // once per permission.
                    if (canDashInAir)
                    {
                        if (dashType == DashType.Directional)
                        {
                            canDashInAir = false;
                            dashCounterInAir++;
                            dashDir = ((Vector2.right * inputManager.GetHorizontalInput()) + (Vector2.up * inputManager.GetVerticalInput()));
                            dashDir.Normalize();
                            myBody.velocity = dashDir * dashSpeed;
                        }
                        else
                        // if dashType.forwardOrBackward then dash can be only forward/backward while in air
                        {
                            canDashInAir = false;
                            dashCounterInAir++;
                            myBody.velocity = new Vector2(GetPlayerDirection().x * dashSpeed, 0);
                        }
                    }
                }
                // On the ground DashEffect is called twice per step, here and inside the ground
                // branch.
                DashEffect();

                // The dash ends after maxDashTime, resetting both timers and giving movement back.
                if (dashTime > maxDashTime)
                {
                    dashTime = 0;
                    dashCoolDown = 0;
                    isCurrentlyDashing = false;
                    canMove = true;
                }
            }
        }

        public void Fire()
        {
            if (!enableFireMechanics)
            {
                return;
            }

            // While flying in a direction, firing is blocked and the hold flag is cleared.
            if (currentlyFlying && !canFireWhileFlying)
            {
                inputManager.FireInputHold = false;
                return;
            }

            if (!inputManager.FireInputHold)
            {
                // return the method and do not handle the firing.
                return;
            }

            // FIRE FOR ONE DIRECTION.
            FireProjectile(
                projectileStartTransform.position,
                GetPlayerDirection() == Vector2.right ? Quaternion.identity : Quaternion.Euler(Vector3.forward * 180),
                GetPlayerDirection() == Vector2.right ? projectileStartTransform.right : -projectileStartTransform.right,
                true
            );
        }

        /// <summary>
        /// Fire cooldown builds only on frames with fire held; once it reaches maxFireCoolDown, one
        /// volley fires, the timer resets and the hold flag is cleared.
        /// </summary>
        private void FireProjectile(Vector3 projectilePos, Quaternion projectileRot, Vector2 projectileDirection, bool enableFireAnim)
        {
            fireCoolDown += Time.deltaTime;

            if (fireCoolDown >= maxFireCoolDown)
            {
                inputManager.FireInputHold = false;

                fireCoolDown = 0f;
                if (enableFireAnim && animatedPlayer)
                {
                    playerAnimator.SetTrigger(AnimationsParameters.playerFire);
                }

                if (projectileType == ProjectileType.Double || projectileType == ProjectileType.Triple)
                {
                    // Double and Triple place their shots in a row along the facing, i units apart
                    // by horizontalPadding; with 0.3 facing left, three shots sit at x offsets 0,
                    // −0.3 and −0.6.
                    horizontalPadding = Mathf.Clamp01(maxHorizontalPadding);
                }
                else if (projectileType == ProjectileType.TripleSpread || projectileType == ProjectileType.QuintripleSpread)
                {
                    // Spread types fire the first shot straight, then alternate below and above;
                    // with maxVerticalPadding 0.2 the offsets are −0.2, +0.2, then −0.4 and +0.4
                    // from the fourth shot, which uses twice the unclamped value.
                    verticalPadding = Mathf.Clamp01(maxVerticalPadding);
                    heightMarginSign = 1;
                }
                // numberOfProjectiles sets the count; the loop stops early when the pool has no free
                // projectile. Zero fires nothing but still resets the cooldown and plays the fire
                // trigger.
                for (int i = 0; i < numberOfProjectiles; i++)
                {
                    if (projectileType == ProjectileType.Double || projectileType == ProjectileType.Triple)
                    {
                        GameObject projectile = Pool.instance.Get(projectileItem.name);
                        if (!projectile)
                        {
                            break;
                        }
                        projectile.transform.SetPositionAndRotation(projectilePos + new Vector3(i * horizontalPadding * GetPlayerDirection().x, 0, 0), projectileRot);
                        projectile.GetComponent<ProjectileBase>().Launch(projectileDirection);
                    }
                    else
                    {
                        // For a type not listed above, this branch still runs with whatever
                        // padding and sign these fields last held.
                        if (i == 0)
                        {
                            GameObject projectile = Pool.instance.Get(projectileItem.name);
                            if (!projectile)
                            {
                                break;
                            }
                            projectile.transform.SetPositionAndRotation(projectilePos, projectileRot);
                            projectile.GetComponent<ProjectileBase>().Launch(projectileDirection);
                        }
                        else
                        {
                            if (i >= 3)
                            {
                                verticalPadding = maxVerticalPadding * 2;
                            }
                            GameObject projectile = Pool.instance.Get(projectileItem.name);
                            if (!projectile)
                            {
                                break;
                            }
                            projectile.transform.SetPositionAndRotation(projectilePos, projectileRot);
                            heightMarginSign *= -1;
                            projectile.GetComponent<ProjectileBase>().Launch(projectileDirection + new Vector2(0f, verticalPadding * heightMarginSign));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs in Update: a press casts toward the mouse and joins a DistanceJoint2D to a hit body
        /// with a Rigidbody2D, the rope then shortens each frame, and a release or a short rope
        /// drops it.
        /// </summary>
        private void GrapplingHook()
        {
            if (!allowGrapplingHook)
            {
                return;
            }

            // Shortens the rope by a fixed step per frame while it is longer than 0.5; at 0.5 or
            // less the line hides and the joint turns off unless grapplingHookStickToTarget is
            // set.
            if (distanceJoint2D.distance > 0.5f)
            {
                distanceJoint2D.distance -= distanceJoint2DDistanceStep;
            }
            else
            {
                grapplingHookLineRenderer.enabled = false;
                if (!grapplingHookStickToTarget)
                {
                    distanceJoint2D.enabled = false;
                }
                if (addHookToRopeEnd && hookRef)
                {
                    hookRef.SetActive(false);
                }
            }

            if (inputManager.GrappleInputPressed)
            {
                grapplingHookTargetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                grapplingHookTargetPos.z = 0;
                // The ray starts at the player, points at the mouse's world position and is
                // limited to distanceJoint2DDistance on grapplingHookMask.
                grapplingHookHitInfo = Physics2D.Raycast(transform.position,
                    (grapplingHookTargetPos - transform.position), distanceJoint2DDistance,
                    grapplingHookMask);

                if (grapplingHookHitInfo.collider != null
                    && grapplingHookHitInfo.collider.gameObject.GetComponent<Rigidbody2D>() != null)
                {
                    distanceJoint2D.enabled = true;

                    // Converts the hit point to the target's local space, ignoring rotation; a hit
                    // at (5, 3) on an object at (4, 2) with scale (2, 1) gives an anchor of (0.5,
                    // 1).
                    Vector2 anchPoint = grapplingHookHitInfo.point - new Vector2(grapplingHookHitInfo.collider.transform.position.x, grapplingHookHitInfo.collider.transform.position.y);

                    anchPoint.x /= grapplingHookHitInfo.collider.transform.localScale.x;
                    anchPoint.y /= grapplingHookHitInfo.collider.transform.localScale.y;

                    distanceJoint2D.connectedAnchor = anchPoint;

                    distanceJoint2D.connectedBody = grapplingHookHitInfo.collider.gameObject.GetComponent<Rigidbody2D>();

                    // The rope starts at the current distance to the hit point, and the per-frame
                    // step then shortens it.
                    distanceJoint2D.distance = Vector2.Distance(transform.position, grapplingHookHitInfo.point);

                    // Setting line
                    grapplingHookLineRenderer.enabled = true;
                    grapplingHookLineRenderer.SetPosition(0, transform.position);

                    // it means that if the user wants to add hook to end of the rope.
                    if (addHookToRopeEnd)
                    {
                        // With a hook shown, the line ends hookOffset below the hit point.
                        grapplingHookLineRendererEndPos = grapplingHookHitInfo.point - (Vector2.up * hookOffset);
                    }
                    else
                    {
                        grapplingHookLineRendererEndPos = grapplingHookHitInfo.point;
                    }
                    grapplingHookLineRenderer.SetPosition(1, grapplingHookLineRendererEndPos);

                    // if user want to add hook.
                    if (addHookToRopeEnd)
                    {
                        if (hookRef)
                        {
                            float angle = GetPlayerDirection() == Vector2.right ? 0f : 180f;
                            hookRef.transform.SetPositionAndRotation(grapplingHookLineRenderer.GetPosition(1), Quaternion.Euler(transform.up * angle) * Quaternion.Euler(transform.forward * hookRotationAngle));
                            hookRef.SetActive(true);
                        }
                    }

                    // The texture scale is the rope length over textureXScale, so the texture
                    // repeats along the rope: a length of 6 with 2 gives 3 repeats.
                    grapplingHookLineRenderer_ScaleX = Vector3.Distance(transform.position, grapplingHookHitInfo.point) / textureXScale;
                    grapplingHookLineRenderer.material.mainTextureScale = new Vector2(grapplingHookLineRenderer_ScaleX, 1);
                }
            }

            if (inputManager.GrappleInputHold)
            {
                // Keeps the rope's start on the player while the input is held.
                grapplingHookLineRenderer.SetPosition(0, transform.position);
            }

            if (inputManager.GrappleInputReleased)
            {
                distanceJoint2D.enabled = false;
                grapplingHookLineRenderer.enabled = false;
                if (addHookToRopeEnd && hookRef)
                {
                    hookRef.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Runs in Update: holding aim freezes movement and points an arrow at the mouse, and a
        /// shoot press while the arrow is showing launches the player along it.
        /// </summary>
        private void BashAbility()
        {
            if (!allowBashAbility)
            {
                return;
            }

            if (inputManager.BashAimHold)
            {
                bashAbilityAim = true;
            }
            else
            {
                bashAbilityAim = false;
            }

            if (bashAbilityAim)
            {
                // The arrow is only shown by an earlier aiming frame, so a shot needs at least one
                // frame of aiming first.
                if (inputManager.BashShootPressed && arrowRef.activeInHierarchy)
                {
                    bashAbilityShoot = true;
                    bashAbilityCanJumpAfterAim = false;

                    // disable arrow.
                    arrowRef.SetActive(false);
                    applyGravityAfterBash = false;

                    bashAbilityOnShoot = true;

                    StartCoroutine(ShootPlayerAlongArrow());
                }
                else if (!bashAbilityShoot)
                {
                    canMove = false;
                    // This flag blocks Jump while aiming.
                    bashAbilityCanJumpAfterAim = true;
                    arrowRef.transform.SetPositionAndRotation(transform.position + bashAbilityArrowOffset, Quaternion.identity);
                    arrowRef.SetActive(true);
                    Vector3 mouseScreenPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    bashAbilityShootingDir = mouseScreenPosition - arrowRef.transform.position;
                    bashAbilityShootingDir.z = 0;
                    bashAbilityShootingDir.Normalize();
                    // Subtracting 90° points the arrow's up axis at the mouse; a mouse straight to
                    // the right gives atan2 of 0 and a rotation of −90°.
                    bashAbilityAngle = Mathf.Atan2(bashAbilityShootingDir.y, bashAbilityShootingDir.x) * Mathf.Rad2Deg - 90;
                    arrowRef.transform.rotation = Quaternion.AngleAxis(bashAbilityAngle, transform.forward);
                }
            }
            else
            {
                if (arrowRef)
                {
                    arrowRef.SetActive(false);
                }
                // Releasing aim resets the shot flag, which also lets grounded braking run again.
                bashAbilityShoot = false;
                canMove = true;
                bashAbilityCanJumpAfterAim = false;
            }
        }

        /// <summary>
        /// After shootingDelay a single force along the aim is applied, and after
        /// gravityAppliedDelay jump gravity and movement come back.
        /// </summary>
        private IEnumerator ShootPlayerAlongArrow()
        {
            yield return new WaitForSeconds(shootingDelay);
            myBody.AddForce(bashAbilityForce * bashAbilityShootingDir, ForceMode2D.Force);

            if (enableDashAfterEffectBashAbility)
            {
                DashEffect();
            }

            yield return new WaitForSeconds(gravityAppliedDelay);
            applyGravityAfterBash = true;
            canMove = true;
        }

        /// <summary>
        /// The object gets zero gravity, is made dynamic and is pushed opposite to the player's
        /// last aim direction; objects without a Rigidbody2D are ignored.
        /// </summary>
        private void ShootObjectAgainstArrowDirection(GameObject obj)
        {
            if (obj.GetComponent<Rigidbody2D>() == null)
            {
                return;
            }
            obj.GetComponent<Rigidbody2D>().gravityScale = 0;
            obj.GetComponent<Rigidbody2D>().isKinematic = false;
            obj.GetComponent<Rigidbody2D>().AddForce(encounteredObjectForce * -bashAbilityShootingDir, ForceMode2D.Force);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Tagged objects are launched on contact whenever the bash ability is allowed, using
            // the last aim direction, not only during a bash.
            if (allowBashAbility)
            {
                if (collision.CompareTag(encounteredObjectTag))
                {
                    ShootObjectAgainstArrowDirection(collision.gameObject);
                }
            }
            // Any trigger tagged "Pickup" is destroyed on contact.
            if (collision.CompareTag("Pickup"))
            {
                Destroy(collision.gameObject);
            }
        }
    }
}
