/*
 * Plays battle effects against one enemy. Battle saves a profile, loads the scene, starts a level
 * through the player's taps and waits two seconds, then spawns a tutorial Knight that the tests
 * hit, shield, stun or kill by direct calls. Time moves only through Run("wait …"), so each
 * assertion reads the state after that much play. ActiveInPool counts the live copies of a pooled
 * object by name prefix in the "Pool" pool. Each test begins with Battle, or the same Save,
 * Scene.Load and StartLevel steps, before it touches Gm.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>
/// J14: the effects and states a battle shows, then the unit rules they rest on.
/// </summary>
public class BattleEffectTests : SceneTest
{
    static GameManager Gm { get { return GameManager.Instance; } }

    /// <summary>
    /// Picks HUMAN, PRIEST, BOMMER and KNIGHT in that order, so ButtonArmy0, 1 and 2 buy a Human, a
    /// Priest and a BOMMER as the tests below use them; the Knight returned is an extra enemy
    /// spawned after two seconds of play.
    /// </summary>
    static Army Battle(int level)
    {
        BattleTests.Save(1, "HUMAN", "PRIEST", "BOMMER", "KNIGHT");
        Scene.Load();
        BattleTests.StartLevel(level, "HUMAN", "PRIEST", "BOMMER", "KNIGHT");
        Run("wait 2");
        return Gm.InitEnemyTutorial(TYPE_ARMY.KNIGHT);
    }

    /// <summary>
    /// Counts children of the Pool pool whose names start with the prefix and that are active;
    /// inactive ones are skipped.
    /// </summary>
    static int ActiveInPool(string name)
    {
        int n = 0;
        foreach (Transform t in PoolManager.Pools["Pool"].transform)
        {
            n += t.name.StartsWith(name) && t.gameObject.activeSelf ? 1 : 0;
        }
        return n;
    }

    [Fact]
    public void J14_HitsShowTextAndHealthBar_StatesEnd_DeathLeavesSpirit_MapByLevel()
    {
        Army knight = Battle(17);
        // Level 17 puts background sprite 1 of the map's list into its first background renderer.
        Assert.Same(Gm.map.arraySpriteBackground[1], Gm.map.arrSpriteRenderBG[0].sprite);

        // Damage after armour (20%) and resistance (10%); the bar keeps the share left; the text rises and goes.
        knight.TakeDamage(50, TypeAttack.Physic);
        // Worked: 50 Physic less 20% armour is 40 and 50 Magic less 10% resistance is 45, so 175
        // becomes 90 and the bar reads 90/175, about 0.514.
        knight.TakeDamage(50, TypeAttack.Magic);
        Assert.Equal(175 - 40 - 45, knight.mHealth);
        Assert.Equal(90f / 175f, knight.healthBar.GetPercent(), 3);
        // There is one floating text per hit, and after 1.1 of waiting both are back in the pool.
        Assert.Equal(2, ActiveInPool("TEXT_DAMAGE"));
        Run("wait 1.1");
        Assert.Equal(0, ActiveInPool("TEXT_DAMAGE"));

        // A shield takes the hit; what breaks through comes off the health, and the mark goes.
        knight.Shield();
        // Health stays at 90 while the shield holds these 20, and the shield mark stays shown.
        knight.TakeDamage(20, TypeAttack.Physic);
        Assert.Equal(90, knight.mHealth);
        Assert.True(knight.posShield.activeSelf);
        // The next 30 breaks the shield: health drops from 90 to 75 and posShield is hidden.
        knight.TakeDamage(30, TypeAttack.Physic);
        Assert.Equal(75, knight.mHealth);
        Assert.False(knight.posShield.activeSelf);

        // Stun (1 game second), freeze (the skill's time) and jump-back hold the unit, then it runs again.
        knight.Stun();
        Assert.True(knight.posStun.activeSelf);
        Run("wait 0.6");
        Assert.Equal(State.Run, knight.currentState.GetTypeState());
        Assert.False(knight.posStun.activeSelf);
        knight.Freeze();
        // Position is read after Freeze, so the 0.5 wait must leave x exactly unchanged.
        float x = knight.transform.position.x;
        Run("wait 0.5");
        Assert.Equal(x, knight.transform.position.x);
        // The rest of the wait is half the Freeze skill's timeRemain at its current level, read
        // from the skill data rather than written in.
        Run("wait " + Gm.dataSkill.lstSkillInfo[(int)SkillType.FREEZE].GetLevelInfo().timeRemain / 2);
        Assert.Equal(State.Run, knight.currentState.GetTypeState());
        knight.JumpBack(1f);
        x = knight.transform.position.x;
        Run("wait 0.3");
        Assert.True(knight.transform.position.x > x);                   // an enemy is pushed back to the right
        Run("wait 0.3");
        Assert.Equal(State.Run, knight.currentState.GetTypeState());

        // Slow halves the speed for two game seconds; poison and fire hurt, then end.
        knight.Slow();
        knight.Poision(5);
        knight.FireBurn(5);
        // Takes the last active FireEffect child of the Effect pool; if none is active, fire stays
        // null and the position check below throws.
        FireEffect fire = null;
        foreach (Transform t in PoolManager.Pools["Effect"].transform)
        {
            fire = t.gameObject.activeSelf ? t.GetComponent<FireEffect>() : fire;
        }
        Assert.True(knight.posPoision.activeSelf);
        Run("wait 0.1");
        Assert.Equal(knight.posFireBurn.transform.position, fire.transform.position);
        // 3.1 more outlasts the Slow, Poision(5) and FireBurn(5) started above: no effect is left
        // on the unit, and health is under the 75 it had.
        Run("wait 3.1");
        Assert.Empty(knight.currentEffect);
        Assert.False(fire.gameObject.activeSelf);
        Assert.False(knight.posPoision.activeSelf);
        Assert.True(knight.mHealth < 75);

        // Death: the enemy leaves, the player gets spirit and mana, and a spirit rises.
        int mana = Gm.mana;
        // 1000 Physic is far above the 75 or less left, so the Knight dies whatever its armour
        // takes off.
        knight.TakeDamage(1000, TypeAttack.Physic);
        Run("wait 1");
        Assert.DoesNotContain(knight, Gm.listEnemyActive);
        Assert.Equal(1, Gm.spiritNumber);
        // Mana is only bounded below, since income keeps coming during the wait.
        Assert.True(Gm.mana >= mana + 10);
    }

    [Fact]
    public void Units_PriestWalksAndHealsTheAllyAhead_BoomerBlowsUpAmongEnemies()
    {
        Army knight = Battle(1);
        // 500 mana lets each unit below be bought without waiting for income.
        Gm.mana = 500;
        // ButtonArmy1 buys the Priest, the second type Battle picked.
        Run("tap ButtonArmy@ButtonArmy1 ButtonArmyClick", "wait 1");
        Army priest = BattleTests.Unit(Gm.listArmyActive, TYPE_ARMY.PRIEST);
        float x = priest.transform.position.x;
        Run("wait 0.5");
        Assert.True(priest.transform.position.x > x);

        // An enemy Priest heals the hurt ally in front of it.
        knight.TakeDamage(100, TypeAttack.Physic);
        int hurt = knight.mHealth;
        Army enemyPriest = Gm.InitEnemyTutorial(TYPE_ARMY.PRIEST);
        // The enemy Priest is put 1 to the right of the hurt Knight and 0.5 above it, near enough
        // for its heal to land within 1.5.
        enemyPriest.transform.position = knight.transform.position + new Vector3(1, 0.5f, 0);
        Run("wait 1.5");
        Assert.True(knight.mHealth > hurt);

        // The enemy Priest is killed first so it cannot heal the Knight while the BOMMER's blast
        // is measured.
        enemyPriest.TakeDamage(1000, TypeAttack.Physic);
        // ButtonArmy2 buys the BOMMER, the third type picked.
        Run("tap ButtonArmy@ButtonArmy2 ButtonArmyClick");
        Army boomer = BattleTests.Unit(Gm.listArmyActive, TYPE_ARMY.BOMMER);
        // The Knight is moved 1.5 right of the fresh BOMMER and its health read just after, so the
        // drop below counts only the blast.
        knight.transform.position = boomer.transform.position + new Vector3(1.5f, 0, 0);
        hurt = knight.mHealth;
        Run("wait 1");
        Assert.True(knight.mHealth <= hurt - 48);                         // 60 less the Knight's 20% armour, at least
        Assert.DoesNotContain(boomer, Gm.listArmyActive);
    }

    [Fact]
    public void FirstOlaf_OnThePlayersSide_StandsAtThePlayersHeight()
    {
        BattleTests.Save(1, "OLAF");
        Scene.Load();
        BattleTests.StartLevel(1, "OLAF");
        Gm.mana = 500;
        Run("tap ButtonArmy@ButtonArmy0 ButtonArmyClick");
        Army olaf = BattleTests.Unit(Gm.listArmyActive, TYPE_ARMY.OLAF);
        // lift is the unit's height above positionInitPlayer; a negative value or one above 0.3
        // fails.
        float lift = olaf.transform.position.y - Gm.positionInitPlayer.transform.position.y;
        Assert.InRange(lift, 0f, 0.3f);
    }

    [Fact]
    public void Heal_AnEnemyDespawnedOnItsLastFrame_IsNotHit_AndTheHealDespawns()
    {
        Army knight = Battle(1);
        // A Human enemy is put on the Knight and killed at once, so its death plays out while the
        // heal is cast at its place.
        Army human = Gm.InitEnemyTutorial(TYPE_ARMY.HUMAN);
        human.transform.position = knight.transform.position;
        human.TakeDamage(1000, TypeAttack.Physic);
        int health = human.mHealth;
        Run("wait 0.13");                                                // its death ends on the heal's last frame
        // The pointer is moved onto the dying Human so the heal is aimed at it.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(human.transform.position));
        // 100 spirit pays for the heal.
        Gm.AddSpirit(100);
        Run("tap ButtonSkill@ButtonHeal ButtonHeal", "wait 0.8");
        Assert.False(human.gameObject.activeSelf);
        // Its health stays at what the kill left, so the heal neither hurt nor healed it.
        Assert.Equal(health, human.mHealth);
        Assert.Equal(0, ActiveInPool("EFFECT_HEAL"));
    }

    [Fact]
    public void Rules_PriestAndPaladinBars_ShowTheShareOfHealthLeft()
    {
        Battle(1);
        foreach (TYPE_ARMY type in new[] { TYPE_ARMY.PRIEST, TYPE_ARMY.GuanYu })
        {
            Army unit = Gm.InitEnemyTutorial(type);
            int start = unit.mHealth;
            // The damage halves the raw health, but armour may make the real loss smaller, so the
            // expected share is read from mHealth after the hit rather than fixed at 0.5.
            unit.TakeDamage(start / 2, TypeAttack.Physic);
            Assert.Equal((float)unit.mHealth / start, unit.healthBar.GetPercent(), 3);
        }
    }

    [Fact]
    public void Rules_AStormBolt_IsASkillStrike_ThatSparesTheCastle()
    {
        Battle(1);
        // Castle health is read before the bolt so any drop would show.
        int castle = Gm.castleEnemy.mHealth;
        // A storm bolt, as a player Magic makes it: marked as a skill before its Init.
        Army bolt = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.EFFECT_THUNDER_GANDAS.ToString()).GetComponent<Army>();
        bolt.SetSkill();
        bolt.Init(OBJECT_TYPE.MY_ARMY, new Army_Infor { baseDamage = 100 });
        // With baseDamage 100, any hit on the castle would show as a drop from the value read
        // above.
        bolt.transform.position = Gm.castleEnemy.transform.position;
        Run("wait 1.5");
        Assert.Equal(castle, Gm.castleEnemy.mHealth);
    }

    [Fact]
    public void Rules_AnArrowArcingAtAPriestBelow_FliesLevelTowardIt()
    {
        // The Knight from Battle is killed at once; the Priest and the Archer are the units under
        // test.
        Battle(1).TakeDamage(1000, TypeAttack.Physic);
        Gm.mana = 500;
        Run("tap ButtonArmy@ButtonArmy1 ButtonArmyClick");
        Army priest = BattleTests.Unit(Gm.listArmyActive, TYPE_ARMY.PRIEST);
        Army archer = Gm.InitEnemyTutorial(TYPE_ARMY.ARCHERS);
        // The Archer stands 4 to the right of the Priest and 1 above it, so its arrow starts above
        // its target.
        archer.transform.position = priest.transform.position + new Vector3(4, 1, 0);
        // Polls up to 40 steps of 0.05, 2 in all, for the first active arrow; one more step
        // follows before its rotation is read.
        for (int i = 0; i < 40 && ActiveInPool("ARROW") == 0; i++)
        {
            Run("wait 0.05");
        }
        Run("wait 0.05");
        Transform arrow = null;
        // The last active ARROW child is taken; with none, arrow stays null and the next line
        // throws.
        foreach (Transform t in PoolManager.Pools["Pool"].transform)
        {
            arrow = t.name.StartsWith("ARROW") && t.gameObject.activeSelf ? t : arrow;
        }
        // Rotating Vector3.left by the arrow's rotation gives its heading; (-1, 0) is straight
        // left with no climb or drop.
        Vector3 way = arrow.rotation * Vector3.left;
        Assert.Equal(-1f, way.x, 3);
        Assert.Equal(0f, way.y, 3);
    }
}
