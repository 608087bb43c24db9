/*
 * Runs a battle between two player lists. At construction it subscribes to every player's
 * collision and attack events, then sends each player toward the nearest opponent. A collision
 * with a living opponent switches a player to attacking. Each finished attack applies damage; on a
 * kill the victim is marked dead, and the attacker's teammates that aimed at it pick a touching
 * opponent or else the weakest living one. All state changes go through ChangePlayerStatus, which
 * never lets a dead player change state. When no living target is left the game is stopped and the
 * model settles the result. Separately, EnableVuvuzella runs one timed team boost at a time, with
 * a cooldown for each kind.
 */
using System;
using System.Collections.Generic;
using Template;
using UnityEngine;

namespace FootballFight
{
    public class BattleManagerController
    {
        /// <summary>
        /// Both events start with an empty handler, so Die can raise them without checking for
        /// subscribers.
        /// </summary>
        public event EventHandler<EventArgs> OnMyPlayerKilled = delegate { };
        public event EventHandler<EventArgs> OnEnemyPlayerKilled = delegate { };

        private BattleManagerModel BattleModel;

        /// <summary>
        /// The boost now active and the coroutine timing it; CurrentVuvuzella is null when no boost
        /// runs.
        /// </summary>
        private Vuvuzella CurrentVuvuzella;
        private Coroutine CurrentVuvuzellaCoro;
        /// <summary>
        /// Last activation time of each boost kind. Starting at DateTime.MinValue makes the elapsed
        /// time huge, so the first use of each kind always passes the cooldown check.
        /// </summary>
        private DateTime StrengthLastUse;
        private DateTime StaminaLastUse;
        private DateTime MoraleLastUse;

        private CoroutineManager CoroutineManager;

        public BattleManagerController(BattleManagerModel BattleModel, CoroutineManager CoroutineManager)
        {
            this.BattleModel = BattleModel;
            this.CoroutineManager = CoroutineManager;

            StrengthLastUse = DateTime.MinValue;
            StaminaLastUse = DateTime.MinValue;
            MoraleLastUse = DateTime.MinValue;

            // Every coroutine the manager creates lasts one boost duration, so its end event marks
            // the end of the active boost.
            CoroutineManager.CoroutineDuration = Vuvuzella.Duration;

            // One index walks both teams, using the enemy count for both lists. Handlers are
            // attached before StartBattle so collisions during the first movement are already
            // handled.
            for (int i = 0; i < BattleModel.EnemyTeam.Count; i++)
            {
                BattleModel.EnemyTeam[i].OnPlayerCollisionEnter += HandleCollisionEnter;
                BattleModel.MyTeam[i].OnPlayerCollisionEnter += HandleCollisionEnter;

                BattleModel.EnemyTeam[i].OnPlayerCollisionExit += HandleCollisionExit;
                BattleModel.MyTeam[i].OnPlayerCollisionExit += HandleCollisionExit;

                BattleModel.EnemyTeam[i].OnAttackDone += HandleAttackDone;
                BattleModel.MyTeam[i].OnAttackDone += HandleAttackDone;
            }

            // When the boost timer runs out, HandleCoroutineEnd removes the boost.
            CoroutineManager.OnCoroutineEnded += HandleCoroutineEnd;

            StartBattle();
        }

        /// <summary>
        /// BattleProcess is set by the model's FinishGame, so a finished battle is never restarted.
        /// </summary>
        private void StartBattle()
        {
            if (BattleModel.BattleProcess)
            {
                Debug.LogWarning("Battle is already in process");
                return;
            }

            // Pairs the i-th player of each team and sends each toward its nearest opponent. Move
            // only succeeds for idle players.
            for (int i = 0; i < BattleModel.MyTeam.Count; i++)
            {
                Player Destination = GetNearestTarget(BattleModel.MyTeam[i]);
                Move(BattleModel.MyTeam[i], Destination);

                Destination = GetNearestTarget(BattleModel.EnemyTeam[i]);
                Move(BattleModel.EnemyTeam[i], Destination);
            }
        }

        /// <summary>
        /// Team membership is decided by the runtime type of player.Team. Any other team type is
        /// logged and raises ArgumentException.
        /// </summary>
        private Player GetNearestTarget(Player player)
        {
            if (player.Team.GetType() == typeof(MyTeam))
            {
                return FindNearestPoint(player.transform.position, BattleModel.EnemyTeam);
            }

            if (player.Team.GetType() == typeof(EnemyTeam))
            {
                return FindNearestPoint(player.transform.position, BattleModel.MyTeam);
            }

            Debug.LogWarning("Unknown team player query");
            throw new ArgumentException();
        }

        //get alive enemy player with the lowest health, finish the game if there is none
        private Player GetPriorityTarget(Player player)
        {
            // When neither team type matches, or every opponent is dead, Target stays null. In
            // that case StopGame ends the battle before null is returned.
            Player Target = null;
            if (player.Team.GetType() == typeof(MyTeam))
            {
                Target = FindHealthPriorityPoint(BattleModel.EnemyTeam);
            }

            if (player.Team.GetType() == typeof(EnemyTeam))
            {
                Target = FindHealthPriorityPoint(BattleModel.MyTeam);
            }

            if (Target == null)
            {
                StopGame();
            }

            return Target;
        }

        /// <summary>
        /// Nearest by straight-line distance, with no check for dead players. It is used only at
        /// battle start. Because the comparison is strict, a tie keeps the earlier index.
        /// </summary>
        private Player FindNearestPoint(Vector2 firstPoint, List<Player> enemies)
        {
            float minDistance = float.MaxValue;
            // int.MaxValue marks that no player has been chosen yet.
            int pointIndex = int.MaxValue;
            // Get first distance and index to array.
            for (int i = 0; i < enemies.Count; i++)
            {
                if (Vector2.Distance(firstPoint, enemies[i].Position) < minDistance)
                {
                    minDistance = Vector2.Distance(firstPoint, enemies[i].Position);
                    pointIndex = i;
                }
            }

            return enemies[pointIndex];
        }

        /// <summary>
        /// Picks the living opponent with the lowest HealthPercentage; a tie keeps the earlier
        /// index. Example: percentages 40 (dead), 70 and 55 give the third player.
        /// </summary>
        private Player FindHealthPriorityPoint(List<Player> enemies)
        {
            float minHealth = float.MaxValue;
            int pointIndex = int.MaxValue;
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i].HealthPercentage < minHealth && enemies[i].State.GetType() != typeof(DeadState))
                {
                    minHealth = enemies[i].HealthPercentage;
                    pointIndex = i;
                }
            }

            // The index was never set, so every opponent is dead or the list is empty.
            if (pointIndex == int.MaxValue)
            {
                return null;
            }

            return enemies[pointIndex];
        }

        //false if player is dead or has the State equal to new one 
        private bool ChangePlayerStatus(Player player, IPlayerState State)
        {
            // States are compared by type only. A new AttackState aimed at a different target is
            // still refused while the player is attacking.
            if (player.State.GetType() == typeof(DeadState) ||
                player.State.GetType() == State.GetType())
            {
                return false;
            }

            player.State = State;
            return true;
        }

        /// <summary>
        /// Changes the state to MoveState first, then starts the movement coroutine and stores it,
        /// so StopMovement can cancel it later.
        /// </summary>
        private bool Move(Player player, Player Destination)
        {
            if (player.State.GetType() != typeof(IdleState))
            {
                Debug.LogWarning("The player is not idle. Could not move it to new place");
                return false;
            }

            if (ChangePlayerStatus(player, new MoveState(Destination)))
            {
                player.MoveCoroutine = player.Move(Destination, player.MoveSpeed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false, doing nothing, when the player is already idle or dead. Otherwise it
        /// cancels the move coroutine and every other coroutine on the player, plays idle and
        /// clears the stored handle.
        /// </summary>
        private bool StopMovement(Player player)
        {
            if (ChangePlayerStatus(player, new IdleState()))
            {
                if (player.MoveCoroutine != null)
                {
                    player.StopCoroutine(player.MoveCoroutine);
                }
                player.Idle();
                player.StopAllCoroutines();
                player.MoveCoroutine = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only changes the state to AttackState; the call to StopMovement first takes a moving
        /// player back to idle. It returns false for dead or already attacking players.
        /// </summary>
        private bool StartAttack(Player player, Player Target)
        {
            StopMovement(player);
            if (player.State.GetType() != typeof(DeadState) && player.State.GetType() != typeof(AttackState))
            {
                ChangePlayerStatus(player, new AttackState(Target));
                return true;
            }
            return false;
        }

        private void StopAttack(Player player)
        {
            // Acts only if an attack coroutine was stored and the player is not already idle or
            // dead.
            if (player.AttackCoroutine != null && ChangePlayerStatus(player, new IdleState()))
            { 
                player.StopAllCoroutines();
                player.Idle();
            }
        }

        private void TakeDamage(AttackArgs args)
        {
            args.Target.TakeDamage(args.Damage);
        }

        /// <summary>
        /// Attack and movement are stopped before DeadState is set, because ChangePlayerStatus
        /// refuses every change once a player is dead. A second call for the same player does
        /// nothing.
        /// </summary>
        private void Die(Player player, Player Killer)
        {
            if (player.State.GetType() != typeof(DeadState))
            {
                StopAttack(player);
                StopMovement(player);

                ChangePlayerStatus(player, new DeadState(Killer));

                player.Die();

                // Every team that is not MyTeam counts as the enemy for the kill events.
                if (player.Team.GetType() == typeof(MyTeam)) {
                    OnMyPlayerKilled(this, new EventArgs());
                }
                else {
                    OnEnemyPlayerKilled(this, new EventArgs());
                }
            }
        }

        #region event handlers
        /// <summary>
        /// Opponents touched while both players are alive are recorded in Collisions, which
        /// supplies later targets. If the player is not already attacking, the touched opponent
        /// becomes its target at once.
        /// </summary>
        private void HandleCollisionEnter(object sender, PlayerCollisionArgs args)
        {
            Player Player = sender as Player;
            //add player to list of collided ones
            if (args.PlayerCollided.Team.GetType() != Player.Team.GetType()
                && args.PlayerCollided.State.GetType() != typeof(DeadState) &&
                Player.State.GetType() != typeof(DeadState))
            {
                Player.Collisions.Add(args.PlayerCollided);
            }

            if (args.PlayerCollided.Team.GetType() != Player.Team.GetType() &&
                   args.PlayerCollided.State.GetType() != typeof(DeadState) &&
                   Player.State.GetType() != typeof(AttackState) &&
                   Player.State.GetType() != typeof(DeadState))
            {
                // Target is set here so HandleAttackDone can find every player aiming at a victim
                // once it dies.
                Player.Target = args.PlayerCollided;
                StopMovement(Player);
                StopAttack(Player);
                StartAttack(Player, args.PlayerCollided);
            }
        }

        /// <summary>
        /// Removes the opponent only while both players are alive. Entries for dead players stay
        /// and are cleared by HandleAttackDone.
        /// </summary>
        private void HandleCollisionExit(object sender, PlayerCollisionArgs args)
        {
            //delete player from list of collided ones
            Player Player = sender as Player;
            if (args.PlayerCollided.Team.GetType() != Player.Team.GetType() &&
                args.PlayerCollided.State.GetType() != typeof(DeadState) &&
                Player.State.GetType() != typeof(DeadState) &&
                Player.Collisions.Contains(args.PlayerCollided))
            {
                Player.Collisions.Remove(args.PlayerCollided);
            }
        }

        /// <summary>
        /// Applies the hit's damage to the target. Only a hit that takes health to zero or below
        /// triggers the kill logic.
        /// </summary>
        private void HandleAttackDone(object sender, AttackArgs args)
        {
            Player Attacker = sender as Player;
            TakeDamage(args);

            if (args.Target.CurrentHealth <= 0)
            {
                // The victim and the attacker are both stopped before Die, so no attack or move
                // coroutine runs on into the next target choice.
                StopAttack(args.Target);
                StopAttack(Attacker);
                StopMovement(args.Target);
                Die(args.Target, Attacker);
                StopMovement(Attacker);

                // Teammates on the attacker's side that were aiming at the victim are sent
                // elsewhere. A touching living opponent is chosen first, otherwise the living
                // opponent with the lowest health is chosen.
                if (Attacker.Team.GetType() == typeof(MyTeam))
                {
                    for (int i = 0; i < BattleModel.EnemyTeam.Count; i++)
                    {
                        Player player = BattleModel.MyTeam[i];
                        if (player.Target == args.Target && player.State.GetType() != typeof(DeadState))
                        {
                            StopMovement(player);
                            StopAttack(player);
                            player.Idle();

                            if (player.Collisions.Contains(args.Target))
                            {
                                player.Collisions.Remove(args.Target);
                            }
                            // Drops every recorded opponent that has died, not only this victim,
                            // so Collisions[0] is alive.
                            player.Collisions.RemoveAll(p => p.State.GetType() == typeof(DeadState));

                            if (player.Collisions.Count != 0)
                            {
                                player.Target = player.Collisions[0];
                                StartAttack(player, player.Target);
                            }
                            else
                            {
                                // May be null, and then StopGame has already finished the battle.
                                Player Destination = GetPriorityTarget(player);
                                if (Destination != null)
                                {
                                    Move(BattleModel.MyTeam[i], Destination);
                                }
                            }
                        }
                    }
                }
                else if (Attacker.Team.GetType() == typeof(EnemyTeam))
                {
                    // Mirror of the branch above for the enemy side, moving the player itself.
                    for (int i = 0; i < BattleModel.MyTeam.Count; i++)
                    {
                        Player player = BattleModel.EnemyTeam[i];
                        if (player.Target == args.Target && player.State.GetType() != typeof(DeadState))
                        {
                            StopMovement(player);
                            StopAttack(player);
                            player.Idle();

                            if (player.Collisions.Contains(args.Target))
                            {
                                player.Collisions.Remove(args.Target);
                            }
                            player.Collisions.RemoveAll(p => p.State.GetType() == typeof(DeadState));

                            if (player.Collisions.Count != 0)
                            {
                                player.Target = player.Collisions[0];
                                StartAttack(player, player.Target);
                            }
                            else
                            {
                                Player Destination = GetPriorityTarget(player);
                                if (Destination != null)
                                {
                                    Move(player, Destination);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void HandleCoroutineEnd(object sender, EventArgs args)
        {
            DisableVuvuzella();
        }

        #endregion

        /// <summary>
        /// Index 0 boosts damage, 1 boosts health and 2 boosts attack speed; each kind has its own
        /// cooldown. Any other index skips the cooldown checks and starts no boost, but it still
        /// ends a running boost and creates a timer.
        /// </summary>
        public bool EnableVuvuzella(int index)
        {
            if (index == 0)
            {
                TimeSpan ts = DateTime.Now.Subtract(StrengthLastUse);
                // A refused call returns before the current boost is replaced, so that boost keeps
                // running.
                if (ts.TotalSeconds >= Vuvuzella.Cooldown)
                {
                    StrengthLastUse = DateTime.Now;
                }
                else
                {
                    return false;
                }
            }
            else if (index == 1)
            {
                TimeSpan ts = DateTime.Now.Subtract(StaminaLastUse);
                if (ts.TotalSeconds >= Vuvuzella.Cooldown)
                {
                    StaminaLastUse = DateTime.Now;
                }
                else
                {
                    return false;
                }
            }
            else if (index == 2)
            {
                TimeSpan ts = DateTime.Now.Subtract(MoraleLastUse);
                if (ts.TotalSeconds >= Vuvuzella.Cooldown)
                {
                    MoraleLastUse = DateTime.Now;
                }
                else
                {
                    return false;
                }
            }

            // Only one boost is active at a time, so a running boost is undone before the new one
            // is applied.
            if (CurrentVuvuzella != null)
            {
                DisableVuvuzella();
            }

            // Only MyTeam players that are alive at this moment are boosted.
            if (index == 0)
            {
                CurrentVuvuzella = new StrengthVuvuzella();
                Sound.Get("vuvustr").PlayOneShot();
                foreach (Player player in BattleModel.MyTeam)
                {
                    if (player.State.GetType() != typeof(DeadState))
                    {
                        // Example with Boost 2: Damage 10 becomes 20, and DisableVuvuzella divides
                        // it back to 10.
                        player.Damage *= Vuvuzella.Boost;
                    }
                }
            }
            else if (index == 1)
            {
                CurrentVuvuzella = new StaminaVuvuzella();
                Sound.Get("vuvusta").PlayOneShot();
                foreach (Player player in BattleModel.MyTeam)
                {
                    if (player.State.GetType() != typeof(DeadState))
                    {
                        // Both values are scaled, so the health fraction is unchanged. Example
                        // with Boost 2: max 100 and current 80 become 200 and 160. A hit of 60
                        // leaves 100, and at the end of the boost that becomes max 100 and current
                        // 50.
                        player.MaxHealth *= Vuvuzella.Boost;
                        player.CurrentHealth *= Vuvuzella.Boost;
                    }
                }
            }
            else if (index == 2)
            {
                CurrentVuvuzella = new MoraleVuvuzella();
                Sound.Get("vuvumor").PlayOneShot();
                foreach (Player player in BattleModel.MyTeam)
                {
                    if (player.State.GetType() != typeof(DeadState))
                    {
                        // This is the inverse of the other two boosts: AttackSpeed is divided here
                        // and multiplied back on disable.
                        player.AttackSpeed /= Vuvuzella.Boost;
                    }
                }
            }

            // The timer runs for Vuvuzella.Duration, set in the constructor; its end calls
            // HandleCoroutineEnd.
            CurrentVuvuzellaCoro = CoroutineManager.CreateCoroutine();

            return true;
        }

        /// <summary>
        /// Undoes the active boost by the inverse operation on MyTeam players alive now. Players
        /// who died during the boost keep the boosted values.
        /// </summary>
        private void DisableVuvuzella()
        {
            // Stopping the timer first keeps a replaced boost from ending the new one early.
            CoroutineManager.BreakCoroutine(CurrentVuvuzellaCoro);
            if (CurrentVuvuzella.GetType() == typeof(StrengthVuvuzella))
            {
                foreach (Player player in BattleModel.MyTeam)
                {
                    if (player.State.GetType() != typeof(DeadState))
                    {
                        player.Damage /= Vuvuzella.Boost;
                    }
                }
            }
            else if (CurrentVuvuzella.GetType() == typeof(StaminaVuvuzella))
            {
                foreach (Player player in BattleModel.MyTeam)
                {
                    if (player.State.GetType() != typeof(DeadState))
                    {
                        player.MaxHealth /= Vuvuzella.Boost;
                        player.CurrentHealth /= Vuvuzella.Boost;
                    }
                }
            }
            else if (CurrentVuvuzella.GetType() == typeof(MoraleVuvuzella))
            {
                foreach (Player player in BattleModel.MyTeam)
                {
                    if (player.State.GetType() != typeof(DeadState))
                    {
                        player.AttackSpeed *= Vuvuzella.Boost;
                    }
                }
            }
            CurrentVuvuzella = null;
        }

        /// <summary>
        /// Stops every player; dead players are left as they are by StopMovement. Then the model
        /// decides the result.
        /// </summary>
        private void StopGame()
        {
            for (int i = 0; i < BattleModel.MyTeam.Count; i++)
            {
                StopMovement(BattleModel.MyTeam[i]);
                StopMovement(BattleModel.EnemyTeam[i]);
            }

            BattleModel.FinishGame();
        }
    }
}
