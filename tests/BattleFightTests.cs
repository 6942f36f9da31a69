// The battle's second part, through the real classes against the game-server stand-in: targeting,
// aiming and firing, shells and their hits, ammo, sinking, the kill feed and the respawn
// (BattleScene.cs and BattleScene.Fight.cs build the scene's objects).
using System.Collections.Generic;
using System.Linq;
using GameServer;
using MsgClass;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleFightTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void TheEnemyInSightAndViewIsLockedTurningTheViewSwitchesAndAShipOutOfSightIsNot()
        {
            BattleScene.EnterMission(1);
            Wars_ShipLocalValue me = NFLSceneManager.player;
            List<Wars_ShipLocalValue> enemies = TargetingSystem.GetEnimyPlayerTargetList(me.playerTeam);
            Wars_ShipLocalValue north = enemies[0], east = enemies[1];
            // Both enemies start 2 km off, beyond the sight range (12 x 50 m, less their concealment).
            BattleCamera.SetCameraFaceAngle(0f);
            Engine.PumpFor(1f, 0.02f);
            Assert.Null(TargetingSystem.GetLockedTarget());

            // Sailing in to 300 m north and east: the one the view looks at is locked.
            north.transform.position = me.transform.position + new Vector3(0f, 0f, 300f);
            east.transform.position = me.transform.position + new Vector3(300f, 0f, 0f);
            Assert.True(Engine.PumpUntil(() => TargetingSystem.GetLockedTarget() == north, 0.02f));
            BattleCamera.SetCameraFaceAngle(90f);
            Assert.True(Engine.PumpUntil(() => TargetingSystem.GetLockedTarget() == east, 0.02f));
            BattleCamera.SetCameraFaceAngle(0f);
            Assert.True(Engine.PumpUntil(() => TargetingSystem.GetLockedTarget() == north, 0.02f));

            // The north one draws off to 1 km: out of sight, it is let go and not locked again.
            north.transform.position = me.transform.position + new Vector3(0f, 0f, 1000f);
            Assert.True(Engine.PumpUntil(() => TargetingSystem.GetLockedTarget() == null, 0.02f));
            Engine.PumpFor(1f, 0.02f);
            Assert.Null(TargetingSystem.GetLockedTarget());
        }
    }
}
