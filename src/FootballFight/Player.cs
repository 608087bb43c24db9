/*
 * Drives one fighter: it holds the fighter's combat stats and health, turns state changes into
 * Animator flags, and moves it toward a target. It raises events for trigger contacts and attacks,
 * leaving hit resolution to whoever listens. Health changes animate the fill bar through
 * LeanTween. WaitForAttack and SetAnimator alternate the idle and attack poses at AttackSpeed
 * intervals. Die disables physics, cancels the pending tween and invoke, and plays the death
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Anima2D;


namespace FootballFight
{
    public class Player : MonoBehaviour
    {
        [SerializeField]
        private Player target;

        public SpriteRenderer HealthFill;
        [SerializeField]
        private SpriteRenderer HealthBar;

        [SerializeField]
        private List<SpriteMeshInstance> BodyParts;

        public SpriteMeshInstance FarPlech;
        public SpriteMeshInstance FarPredplech;
        public SpriteMeshInstance FarStopa;
        public SpriteMeshInstance FarBedro;
        public SpriteMeshInstance Torso;
        public SpriteMeshInstance NearStopa;
        public SpriteMeshInstance NearBedro;
        public SpriteMeshInstance Head;
        public SpriteMeshInstance Hat;
        public SpriteMeshInstance NearPlech;
        public SpriteMeshInstance NearPredplech;

        public List<Player> Collisions;

        public float MaxHealth;
        public float Damage;

        public float AttackSpeed;
        public float MoveSpeed;
        public int Strength;
        public int Stamina;
        public int Morale;

        public float CurrentHealth;
        public float HealthPercentage;

        private IPlayerState state;

        public Coroutine AttackCoroutine;
        public Coroutine MoveCoroutine;

        private LTDescr HealthTween;
        private LTDescr WaitTween;

        public event EventHandler<PlayerCollisionArgs> OnPlayerCollisionEnter = delegate { };
        public event EventHandler<PlayerCollisionArgs> OnPlayerCollisionExit = delegate { };
        public event EventHandler<AttackArgs> OnAttackTaken = delegate { };
        public event EventHandler<AttackArgs> OnAttackDone = delegate { };

        /// <summary>
        /// Setting a target turns the fighter to face it by flipping the sign of its x scale. The
        /// health bar gets the opposite x scale and position so that it still reads the same way on
        /// screen. A null value throws, because the setter reads its Position.
        /// </summary>
        public Player Target
        {
            get
            {
                return target;
            }
            set
            {
                target = value;
                if((target.Position - transform.position).x > 0)
                {
                    transform.localScale = new Vector3(-1 * Math.Abs(transform.localScale.x), 1, 1);
                    HealthBar.transform.localScale = new Vector3(-2.5f, HealthBar.transform.localScale.y, 1);
                    HealthBar.transform.localPosition = new Vector3(2.5f, 4.5f, 0);
                }
                else
                {
                    transform.localScale = new Vector3(1 * Math.Abs(transform.localScale.x), 1, 1);
                    HealthBar.transform.localScale = new Vector3(2.5f, HealthBar.transform.localScale.y, 1);
                    HealthBar.transform.localPosition = new Vector3(-2.5f, 4.5f, 0);
                }
            }
        }

        public ITeam Team { get; set; }
        public Vector3 Position { get { return transform.position; } }

        /// <summary>
        /// Animator flags follow the exact runtime type of the new state; subclasses and any other
        /// state type leave the flags as they were.
        /// </summary>
        public IPlayerState State
        {
            get { return state; }
            set
            {
                state = value;

                if (value.GetType() == typeof(MoveState))
                {
                    Animator.SetBool("Walk", true);
                    Animator.SetBool("Idle", false);
                    Animator.SetBool("Attack", false);
                }
                else if (value.GetType() == typeof(AttackState))
                {
                    Animator.SetBool("Walk", false);
                    Animator.SetBool("Idle", false);
                    Animator.SetBool("Attack", true);
                }
                else if (value.GetType() == typeof(IdleState))
                {
                    Animator.SetBool("Walk", false);
                    Animator.SetBool("Idle", true);
                    Animator.SetBool("Attack", false);
                }
            }
        }

        /// <summary>
        /// Looks the component up again on every access.
        /// </summary>
        private Animator Animator
        {
            get
            { return GetComponent<Animator>(); }
        }

        void Start()
        {
            // Initializator assigns the stats right after Instantiate, before this runs, so a
            // fresh fighter starts at 100. A MaxHealth of 0 gives NaN.
            HealthPercentage = CurrentHealth / MaxHealth * 100;
        }

        void OnTriggerEnter2D(Collider2D Other)
        {
            // The other collider may lack a Player component, in which case the args carry null.
            OnPlayerCollisionEnter(this, new PlayerCollisionArgs(Other.gameObject.GetComponent<Player>(), this));
        }

        void OnTriggerExit2D(Collider2D Other)
        {
            OnPlayerCollisionExit(this, new PlayerCollisionArgs(Other.gameObject.GetComponent<Player>(), this));
        }

        public Coroutine Attack(Player Target)
        {
            return StartCoroutine("AttackCoro");
        }

        public void Die()
        {
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

            // Cancels the pending tween and the delayed switch back to attacking, so nothing runs
            // on the fallen fighter.
            if (WaitTween != null)
                LeanTween.cancel(WaitTween.id);
            CancelInvoke("SetAnimator");

            HealthBar.gameObject.SetActive(false);

            Animator.SetBool("Death", true);
            Template.Sound.Get("fall").PlayOneShot();
        }

        public void TakeDamage(float Damage)
        {
            // 2.335 is the fill width at 100 percent, and the start width comes from the previous
            // percentage. Example: with MaxHealth 45 and CurrentHealth 45, a Damage of 12 moves
            // the fill from 2.335 to about 1.71 over 0.2 seconds.
            float oldCurrentHealth = (HealthPercentage / 100.0f * 2.335f);
            CurrentHealth -= Damage;
            HealthPercentage = CurrentHealth / MaxHealth * 100;

            // Cancelling first stops two tweens from writing the fill at the same time.
            if (HealthTween != null)
                LeanTween.cancel(HealthTween.id, false);

            HealthTween = LeanTween.value(gameObject, (float value) => { HealthFill.size = new Vector2(value, HealthBar.size.y); },
                oldCurrentHealth,
                HealthPercentage / 100.0f * 2.335f, 0.2f);
        }

        public Coroutine Move(Player Target, float MoveSpeed)
        {
            // Assigning Target here also turns the fighter to face it.
            this.Target = Target;
            return StartCoroutine(MoveCoro(MoveSpeed));
        }

        public void Idle()
        {

        }

        /// <summary>
        /// Loops only while State is a MoveState, so State must be set before Move is called or the
        /// coroutine ends at once. Each step moves at most 0.05 units toward the target's current
        /// position, then waits 0.01 seconds.
        /// </summary>
        IEnumerator MoveCoro(float Speed)
        {
            while (State.GetType() == typeof(MoveState))
            {
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                    Target.Position, 0.05f);

                yield return new WaitForSeconds(0.01f);
            }
        }

        /// <summary>
        /// Only raises OnAttackDone with this fighter's Damage and Target; the listener applies the
        /// hit. The int overload of Random.Range picks one of hit0 to hit3.
        /// </summary>
        public void DoAttack()
        {
            OnAttackDone(this, new AttackArgs(Damage, Target, this));
            Template.Sound.Get("hit" + UnityEngine.Random.Range(0,4)).PlayOneShot();
        }

        /// <summary>
        /// Shows the idle pose for AttackSpeed seconds, then SetAnimator switches back to
        /// attacking; Die cancels that pending call.
        /// </summary>
        public void WaitForAttack()
        {
            Animator.SetBool("Idle", true);
            Animator.SetBool("Attack", false);
            Invoke("SetAnimator", AttackSpeed);
        }

        void SetAnimator()
        {
            Animator.SetBool("Idle", false);
            Animator.SetBool("Attack", true);
        }

        /// <summary>
        /// Gives the body parts consecutive sorting orders starting at the offset, in BodyParts
        /// list order, so that order decides which part is drawn over which.
        /// </summary>
        public void DistributeLayers(int additionalLayer)
        {
            for (int i = 0; i < BodyParts.Count; i++)
                BodyParts[i].sortingOrder = i + additionalLayer;
        }
    }
}
