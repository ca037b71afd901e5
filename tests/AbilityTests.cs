using System.Collections.Generic;
using System.Linq;
using GameplayMechanicsPack;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static CharacterTests;

public class AbilityTests
{
    /// <summary>
    /// Only pooled items that are live, active and carry the tag count, so returned pool items drop
    /// out.
    /// </summary>
    private static List<GameObject> Active(DemoScene s, string tag) =>
        s.Mechanics.pooler.pooledItems.Where(o => o && o.activeSelf && o.CompareTag(tag)).ToList();

    [Fact]
    public void DashAlongTheFacingOrTheStickWithCooldownOnceInTheAirAndAfterImages()
    {
        DemoScene s = Settled();
        s.Play("dash", 1);
        // The settled hero faces right, so one dash frame is expected to give a speed of 20 on x
        // alone.
        Assert.Equal(new Vector2(20, 0), s.Body.velocity);
        s.Play("idle", 20);
        List<GameObject> images = Active(s, "DashEffect");
        Assert.InRange(images.Count, 6, 9);
        var sprite = s.Graphics.GetComponent<SpriteRenderer>();
        Assert.All(images, i => Assert.Same(sprite.sprite, i.GetComponent<SpriteRenderer>().sprite));
        // In pool order each after-image lies more than 0.5 to the right of the one before it.
        Assert.All(images.Zip(images.Skip(1)), p => Assert.True(p.Second.transform.position.x - p.First.transform.position.x > 0.5f));
        s.Play("right", 3);
        s.Play("dash", 1);
        s.Play("idle", 2);
        // Within the cooldown a second dash must not fire, so the speed stays below 10.
        Assert.True(s.Body.velocity.x < 10);

        s = Settled(m => m.dashType = GameplayMechanicsBase.DashType.Directional);
        InputSystem.Set("<Gamepad>/leftStick", new Vector2(1, 1));
        s.Play("idle", 2);
        s.Play("dash", 1);
        // A speed of 20 along (1, 1) gives 20 / √2 = 14.142 on each axis; y is checked loosely
        // because gravity has already acted on it.
        Assert.Equal(14.142f, s.Body.velocity.x, 2);
        Assert.Equal(14.142f, s.Body.velocity.y, 0);

        foreach (bool allowed in new[] { true, false })
        {
            s = Settled(m => m.allowDashInAir = allowed);
            // At y 30 the hero starts in the air.
            s.Hero.transform.position = new Vector3(0, 30, 0);
            s.Play("idle", 2);
            s.Play("dash", 1);
            Assert.Equal(allowed ? 20 : 0, s.Body.velocity.x);
            s.Play("idle", 40);
            s.Play("dash", 1);
            // Forty frames later the hero is still airborne, so a second dash must not repeat: one
            // dash per time in the air.
            Assert.NotEqual(20, s.Body.velocity.x);
        }

        // A pool of two that cannot grow caps the after-images at two.
        s = Settled(m => (m.DashEffectItem.amount, m.DashEffectItem.expandable) = (2, false));
        s.Play("dash", 1);
        s.Play("idle", 20);
        Assert.Equal(2, Active(s, "DashEffect").Count);
    }

    [Fact]
    public void FireShootsEachPatternFromThePoolWithCooldownAndNotWhileFlying()
    {
        // dx is the x spacing from the leftmost shot; dy is the y of the velocity divided by the
        // speed of 15.
        var patterns = new Dictionary<GameplayMechanicsBase.ProjectileType, (float dx, float dy)[]>
        {
            [GameplayMechanicsBase.ProjectileType.Single] = new[] { (0f, 0f) },
            [GameplayMechanicsBase.ProjectileType.Double] = new[] { (0f, 0f), (0.5f, 0f) },
            [GameplayMechanicsBase.ProjectileType.Triple] = new[] { (0f, 0f), (0.5f, 0f), (1f, 0f) },
            [GameplayMechanicsBase.ProjectileType.TripleSpread] = new[] { (0f, 0f), (0f, 0.3f), (0f, -0.3f) },
            [GameplayMechanicsBase.ProjectileType.QuintripleSpread] = new[] { (0f, 0f), (0f, 0.3f), (0f, -0.3f), (0f, 0.6f), (0f, -0.6f) },
        };
        foreach (var (type, shots) in patterns.Select(p => (p.Key, p.Value)))
        {
            DemoScene s = Settled(m => m.projectileType = type);
            s.Play("fire", 1);
            s.Play("idle", 1);
            Assert.True(s.Animator.GetBool(AnimationsParameters.playerFire));
            var fired = Active(s, "Projectile").Select(p => (p.transform.position.x, p.GetComponent<Rigidbody2D>().velocity / 15)).ToList();
            // Positions are taken relative to the leftmost shot, so where the hero stands does not
            // matter.
            fired = fired.Select(f => (f.Item1 - fired.Min(g => g.Item1), f.Item2)).ToList();
            Assert.Equal(shots.Length, fired.Count);
            foreach (var (dx, dy) in shots)
            {
                Assert.Contains(fired, f => Mathf.Abs(f.Item1 - dx) < 0.1f && f.Item2 == new Vector2(1, dy));
            }
        }

        DemoScene scene = Settled();
        scene.Play("left", 2);
        scene.Play("fire", 1);
        scene.Play("idle", 2);
        scene.Play("fire", 1);
        scene.Play("idle", 2);
        // A press two frames after the first shot does not fire at once, yet a second projectile
        // is expected ten frames later.
        GameObject first = Assert.Single(Active(scene, "Projectile"));
        Assert.Equal(-15, first.GetComponent<Rigidbody2D>().velocity.x);
        scene.Play("idle", 10);
        Assert.Equal(2, Active(scene, "Projectile").Count);
        scene.Play("idle", 50);
        Assert.False(first.activeSelf);
        Assert.False(scene.Target);
        // The shot flies left, removes the target and leaves an explosion beyond x -7.
        Assert.Contains(Active(scene, "Explosion"), e => e.transform.position.x < -7);

        // With pools of one that cannot grow, a second shot cannot appear while the first is out.
        scene = Settled(m =>
        {
            (m.projectileItem.amount, m.projectileItem.expandable) = (1, false);
            (m.projectileExpolsionEffectItem.amount, m.projectileExpolsionEffectItem.expandable) = (1, false);
        });
        scene.Play("fire", 1);
        scene.Play("idle", 12);
        scene.Play("fire", 1);
        scene.Play("idle", 12);
        Assert.Single(Active(scene, "Projectile"));
        scene.Play("idle", 50);
        scene.Play("fire", 1);
        scene.Play("idle", 70);
        Assert.Empty(Active(scene, "Projectile"));
        Assert.Single(Active(scene, "Explosion"));

        scene = Settled();
        scene.Play("fly", 30);
        scene.Play("right", 3);
        scene.Play("right+fire", 3);
        Assert.Empty(Active(scene, "Projectile"));
        // While flying, fire is ignored and the held fire input is cleared.
        Assert.False(scene.Input.FireInputHold);
    }

    [Fact]
    public void GrapplingHookAttachesReelsInAndLetsGo()
    {
        DemoScene s = Settled();
        DistanceJoint2D rope = s.Mechanics.distanceJoint2D;
        LineRenderer line = s.Mechanics.grapplingHookLineRenderer;
        // Pointing at empty space must attach nothing.
        s.PointMouseAt(new Vector2(-4, 4));
        s.Play("grapple", 3);
        s.Play("idle", 1);
        Assert.False(rope.enabled || line.enabled);

        s.PointMouseAt(s.Anchor.transform.position);
        s.Play("grapple", 2);
        Assert.True(rope.enabled && line.enabled);
        Assert.Same(s.Anchor.GetComponent<Rigidbody2D>(), rope.connectedBody);
        Vector2 hit = s.Anchor.transform.TransformPoint(rope.connectedAnchor);
        Assert.Equal(3.5f, hit.x, 2);
        // The line ends 0.1 below the hit point, and the hook sits at that end.
        Assert.Equal(hit - Vector2.up * 0.1f, (Vector2)line.GetPosition(1));
        GameObject hook = Field<GameObject>(s.Mechanics, "hookRef");
        Assert.True(hook.activeSelf);
        Assert.Equal(line.GetPosition(1), hook.transform.position);
        float length = rope.distance;
        s.Play("grapple", 10);
        // Ten frames of holding grapple shorten the rope by 0.2, that is 0.02 a frame.
        Assert.Equal(length - 0.2f, rope.distance, 3);
        // A tolerance of 0.03 allows for the joint pulling the hero back after the move.
        Assert.True(Vector2.Distance(s.Hero.transform.position, hit) <= rope.distance + 0.03f);

        s.Play("idle", 2);
        Assert.False(rope.enabled || line.enabled || hook.activeSelf);
    }

    [Fact]
    public void BashAimHoldsTheHeroShootsItAlongTheArrowAndPushesWhatItMeets()
    {
        DemoScene s = Settled();
        s.PointMouseAt(new Vector2(5, 6));
        s.Play("jump", 1);
        // The jump and ten idle frames put the hero in the air before aiming.
        s.Play("idle", 10);
        s.Play("aim", 5);
        GameObject arrow = Field<GameObject>(s.Mechanics, "arrowRef");
        Vector3 held = s.Hero.transform.position;
        Vector2 aim = (new Vector2(5, 6) - (Vector2)held).normalized;
        Assert.True(arrow.activeSelf);
        Assert.Equal(held, arrow.transform.position);
        // The arrow's up axis points along the aim, hence the 90 degrees taken off the angle.
        Assert.Equal(Quaternion.AngleAxis(Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg - 90, Vector3.forward).z, arrow.transform.rotation.z, 3);
        s.Play("aim", 5);
        Assert.Equal(held, s.Hero.transform.position);

        GameObject bashable = DemoScene.Solid("Bashable", held, new Vector2(0.5f, 0.5f), 0);
        bashable.tag = "Bashable";
        bashable.GetComponent<BoxCollider2D>().isTrigger = true;
        var bashableBody = bashable.AddComponent<Rigidbody2D>();
        bashableBody.isKinematic = true;
        s.Play("aim+shoot", 2);
        Assert.False(arrow.activeSelf);
        Assert.Equal(0, bashableBody.gravityScale);
        // The bashed object is pushed against the aim at speed 10, while the hero is sent along it
        // at 10 with no gravity.
        Assert.Equal(aim * -10, bashableBody.velocity);
        s.Play("aim", 5);
        Assert.Equal(aim * 10, s.Body.velocity);
        Assert.Equal(0, s.Body.gravityScale);
        s.Play("aim", 12);
        // Twelve frames later the hero's gravity scale is back at 2.
        Assert.Equal(2, s.Body.gravityScale);
        s.Play("idle", 2);
        Assert.True(Field<bool>(s.Mechanics, "canMove"));
    }

    [Fact]
    public void BashAbilityObjectDissolvesOnGroundOrAfterItsDelayOnTheHero()
    {
        foreach (bool onCollision in new[] { true, false })
        {
            DemoScene s = Settled();
            var dissolve = new GameObject("Dissolve");
            dissolve.SetActive(false);
            dissolve.AddComponent<ParticleSystem>();
            var o = new GameObject("BashObject");
            o.SetActive(false);
            o.transform.position = onCollision ? new Vector3(5, 0.1f, 0) : s.Hero.transform.position;
            o.AddComponent<BoxCollider2D>().isTrigger = true;
            o.AddComponent<Rigidbody2D>().gravityScale = 0;
            var bash = o.AddComponent<BashAbilityObject>();
            DemoScene.SetField(bash, "bashAbility_ObjectDissolve", dissolve);
            DemoScene.SetField(bash, "groundLayer", DemoScene.GroundLayer);
            DemoScene.SetField(bash, "dissolveObjectOnCollision", onCollision);
            DemoScene.SetField(bash, "delay", 0.1f);
            s.Mechanics.bashAbilityOnShoot = true;
            o.SetActive(true);
            s.Play("idle", 2);
            // After two frames only the ground case has dissolved; the case on the hero waits for
            // its delay.
            Assert.Equal(!onCollision, (bool)o);
            s.Play("idle", 6);
            Assert.False(o);
            Assert.Single(Object.FindObjectsOfType<ParticleSystem>(true), p => p.name == "Dissolve(Clone)" && p.isPlaying);
        }
    }

    [Fact]
    public void PickupsVanishOnTouch()
    {
        DemoScene s = Settled();
        s.Play("right", 40);
        Assert.False(s.Pickup);
    }
}
