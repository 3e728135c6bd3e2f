/*
 * Tests the action queue on the example level. Each test queues or cancels actions through
 * ActionsQueueManager.I, advances the game with PlayerLoop.Frame or Level.Run, and then checks the
 * player's resources, the queue and the target's state. Every test starts from the freshly loaded
 * level that LevelTest gives it, so figures such as 40 wood and 5 workers are that level's
 * starting values.
 */
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

public class ActionsQueueTests : LevelTest
{
    ActionsQueueManager queue => ActionsQueueManager.I;

    [Fact]
    public void AQueuedActionChargesItsCostAndMarksItsTargetOnce()
    {
        queue.AddAction(ActionType.Act_Clear, level.stone);
        // A second action on a target that already has one is expected to be refused, which is why
        // Single holds below.
        queue.AddAction(ActionType.Act_Repair, level.stone);

        var action = Assert.Single(queue.actionsQueue);
        // Wood falls from 40 to 30, so a clear costs 10 wood. Workers stay at 5 because queuing
        // alone takes none.
        Assert.Equal(30, Player.I.ResourcesHave.wood);
        Assert.Equal(5, Player.I.ResourcesHave.worker);
        Assert.Same(level.stone.transform, action.gui_checkmark.transform.parent);
        Assert.Equal(20, action.reward.food);
        Assert.Equal(ActionType.Act_Clear, level.stone.currentAction_passive);
    }

    [Fact]
    public void TheQueueHoldsTenAndTheHallGivesNoReward()
    {
        queue.AddAction(ActionType.Act_Repair, level.castle);
        Assert.Equal(15, Player.I.ResourcesHave.stone);
        Assert.Equal(0, queue.actionsQueue[0].reward.gem);

        // The castle's repair already holds one place, so of these ten stones only the first nine
        // fit, and stones[9] is left out.
        var stones = Enumerable.Range(0, 10).Select(i => Level.Add<BaseMapObject>("stone " + i, o => o.objectType = ObjectType.Obst_Stone)).ToList();
        stones.ForEach(stone => queue.AddAction(ActionType.Act_Clear, stone));
        Assert.Equal(10, queue.actionsQueue.Count);
        Assert.DoesNotContain(queue.actionsQueue, a => a.target == stones[9]);
    }

    [Fact]
    public void CancellingRefundsTheCostAndRemovesTheCheckmark()
    {
        queue.AddAction(ActionType.Act_Clear, level.stone);
        var action = queue.actionsQueue[0];
        queue.RemoveAction(ActionType.Act_Clear, level.stone);

        Assert.Empty(queue.actionsQueue);
        Assert.Equal(40, Player.I.ResourcesHave.wood);
        // The checkmark is compared with == so that the stub's operator treats a destroyed object
        // as null; Assert.Null would only check the reference.
        Assert.True(action.gui_checkmark == null);
        Assert.Equal(ActionType.Act_None, level.stone.currentAction_passive);
    }

    [Fact]
    public void AnActionWhoseWorkersLeftCanNotBeCancelled()
    {
        // Five workers for two actions of three: the gremlin gets the two that are left.
        queue.AddAction(ActionType.Act_Clear, level.stone);
        queue.AddAction(ActionType.Act_Clear, level.gremlin);
        PlayerLoop.Frame(Level.FrameTime);
        queue.RemoveAction(ActionType.Act_Clear, level.gremlin);

        Assert.Equal(level.gremlin, queue.actionsQueue.Single().target);
        // Wood at 20 shows that both clears were charged and the refused cancel refunded nothing.
        Assert.Equal(2, queue.actionsInProgress.Last().usedWorkers.Count);
        Assert.Equal(20, Player.I.ResourcesHave.wood);
    }

    [Fact]
    public void WorkersLeaveTheNearestHouseFirstArriveAndFinish()
    {
        queue.AddAction(ActionType.Act_Clear, level.stone);
        var action = queue.actionsQueue[0];
        PlayerLoop.Frame(Level.FrameTime);
        // The stone takes three workers: two come from the nearer house and the third from the
        // farther one.
        Assert.Equal(2, level.nearHouse.busyWorkers);
        Assert.Equal(1, level.farHouse.busyWorkers);
        Assert.Empty(queue.actionsQueue);

        Level.Run(1);
        Assert.Equal(2, level.stone.arrivedWorkers);
        Assert.True(action.gui_checkmark != null);
        Level.Run(1);
        Assert.True(action.gui_checkmark == null);
        Assert.Equal(ActionType.Act_Clear, level.stone.currentAction_passive);

        // Once all three have arrived, about 2 more game seconds cover the Unit's default
        // workTime, after which all five workers are free again.
        Level.Run(2);
        Assert.Empty(queue.actionsInProgress);
        Assert.Equal(ActionType.Act_None, level.stone.currentAction_passive);
        Assert.Equal(5, Player.I.ResourcesHave.worker);
    }
}
