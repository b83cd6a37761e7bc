using Selnotor.Harvest.Management;
using Selnotor.Harvest.Extensions;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Selnotor.Harvest.Game
{
    /// <summary>
    /// Is used for the wolf and the bear, objects, which can show their face and be hit by the player
    /// </summary>
    [Serializable]
    public class Enemy
    {
        [NonSerialized]
        public GameObject gameObject;

        private bool stopOnNextNode;

        public int GridPositionX; // X Position of grid -> Gird position == Spielfeldposition
        public int GridPositionY; // Y Position of grid -> Gird position == Spielfeldposition
        public string Identifier; // identifier of the enemy
        public float MovementSpeed; // Time the enemy needs to move to the next field
        public Animator Animator;

        private int damage;

        public int TextureID;

        //-----For the Pathfinding

        /// <summary>
        /// Time until the character can interact with the next object
        /// </summary>
        public float CurrentCooldown;

        /// <summary>
        /// Path, which the enemy is going
        /// </summary>
        public List<Vector2> CurrentPath = new List<Vector2>();

        public List<Vector2> Path;

        /// <summary>
        /// The node, which the enemy is currently walking on / must go next
        /// </summary>
        public int PathNode;

        /// <summary>
        /// Time how often the enemy looks for a new path to the player, or random walk
        /// </summary>
        private float checksEvery = 0.2f;

        public GameManager.DirectionExtended FaceDirection = GameManager.DirectionExtended.North;
        public float RemainingLife;
        public int CurrentPathNode;
        public bool Moving;
        public float NextCheck;

        /// <summary>
        /// creates the enemy in the world
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="gridX"></param>
        /// <param name="gridY"></param>
        /// <param name="movementSpeed"></param>
        /// <param name="path"></param>
        /// <param name="textureID"></param>
        public Enemy(string identifier, int gridX, int gridY, float movementSpeed, List<Vector2> path, int textureID)
        {
            Path = path;
            Identifier = identifier;

            GridPositionX = gridX;
            GridPositionY = gridY;

            MovementSpeed = movementSpeed;
            NextCheck = checksEvery;
            TextureID = textureID;

            // Wolf: 5 damage per bite and 100 life. Bear: 7 damage and 300 life, so about 60 more
            // damage is needed to kill it.
            if (identifier.Equals("wolf"))
            {
                damage = 5;
                RemainingLife = 100;
                // A TextureID of -99 picks a random prefab variant and stores it, so the variant
                // chosen here is the one kept in TextureID.
                if (TextureID == -99)
                {
                    TextureID = UnityEngine.Random.Range(0, GameManager.PrefabManager.Wolf.Length);
                }
                gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.Wolf[TextureID], GameManager.GuiReference.CharactersParent.transform, true);
                // The wolf prefab carries its Animator on a child named "wolf". The bear carries
                // it on the root object.
                Animator = gameObject.GetChildByName("wolf").GetComponent<Animator>();
            }
            else
            {
                damage = 7;
                RemainingLife = 300;
                if (TextureID == -99)
                {
                    TextureID = UnityEngine.Random.Range(0, GameManager.PrefabManager.Bear.Length);
                }
                gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.Bear[TextureID], GameManager.GuiReference.CharactersParent.transform, true);
                Animator = gameObject.GetComponent<Animator>();
            }

            // NPCMono needs this back-reference so that iTween's "oncomplete" message on the
            // GameObject can reach this enemy.
            gameObject.GetComponent<NPCMono>().CurrentEnemy = this;

            // Grid cell to world position: x * UnitsPerField, with a small fixed height, and grid
            // Y mapped to world Z.
            gameObject.transform.localPosition = new Vector3(GridPositionX * GameManager.BattleManager.UnitsPerField, 0.056f, GridPositionY * GameManager.BattleManager.UnitsPerField);
            SetFacing();
        }

        /// <summary>
        /// will call every frame the enemy
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            if (!this.Moving)
            {
                if (this.IsCloseToPlayer())
                {
                    this.gameObject.transform.LookAt(GameManager.BattleManager.PlayerCharacter.gameObject.transform);

                    // CurrentCooldown is shared by biting and path finding. After a bite it is set
                    // to 2.5 s, and it counts down only on frames where no action fires.
                    if (this.CurrentCooldown <= 0)
                    {
                        Animator.Play("attack1");
                        if (this.Identifier.Equals("wolf"))
                        {
                            GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.WolfAttack);
                        }
                        else
                        {
                            GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.BearAttack);
                        }
                        // If the player dies, return before the cooldown is reset so the caller
                        // can end the fight.
                        if (GameManager.BattleManager.PlayerCharacter.TakeDamage(damage))
                        {
                            return true;
                        }
                        this.CurrentCooldown = 2.5f;
                    }
                    else
                    {
                        this.CurrentCooldown -= UnityEngine.Time.deltaTime;
                    }
                }
                else
                {
                    // Chasing and wandering both start a one-field move, so the enemy moves again
                    // only after each tween finishes.
                    if (this.CurrentCooldown <= 0)
                    {
                        if (this.IsPlayerInSight())
                        {
                            findPath(GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY);
                        }
                        else
                        {
                            RandomMovement();
                        }
                    }
                    else
                    {
                        this.CurrentCooldown -= UnityEngine.Time.deltaTime;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Makes damage to the enemy, and returns, if he dies, TRUE == Yes he dies
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        public bool TakeDamage(int amount)
        {
            RemainingLife -= amount;
            if (this.RemainingLife <= 0)
            {
                // The "wolves" stat is increased for every kill, bear kills included.
                GameManager.SteamController.IncreaseStat("wolves", 1);
                if (Identifier.Equals("wolf"))
                {
                    GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.WolfDeath);
                }
                else
                {
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.BearDeath);
                }
                this.Death();
                return true;
            }
            else
            {
                // Only the wolf has a hit sound.
                if (Identifier.Equals("wolf"))
                {
                    GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.WolfWasHit);
                }
                return false;
            }
        }

        /// <summary>
        /// Random number for enemy random walk
        /// </summary>
        public void RandomMovement()
        {
            switch (UnityEngine.Random.Range(0, 50))
            {
                case 0:
                    this.findPath(this.GridPositionX - 1, this.GridPositionY);
                    break;
                case 1:
                    this.findPath(this.GridPositionX, this.GridPositionY + 1);
                    break;
                case 2:
                    this.findPath(this.GridPositionX, this.GridPositionY - 1);
                    break;
                case 3:
                    this.findPath(this.GridPositionX + 1, this.GridPositionY);
                    break;
                default:
                    this.CurrentCooldown = UnityEngine.Random.Range(1f, 1.5f);
                    break;
            }
        }

        /// <summary>
        /// returns, if theh player is close to the enemy, ~close is if the player is next to the enemy
        /// </summary>
        /// <returns></returns>
        public bool IsCloseToPlayer()
        {
            int dx = this.GridPositionX - GameManager.FlowManager.CurrentSaveGame.GridPositionX;
            int dy = this.GridPositionY - GameManager.FlowManager.CurrentSaveGame.GridPositionY;
            if (dx < 0)
            {
                dx = dx * -1;
            }
            if (dy < 0)
            {
                dy = dy * -1;
            }
            if ((dx + dy) > 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets, if the player is in the sight of the beast
        /// </summary>
        /// <returns></returns>
        public bool IsPlayerInSight()
        {
            float dx = GameManager.FlowManager.CurrentSaveGame.GridPositionX - GridPositionX;
            float dy = GameManager.FlowManager.CurrentSaveGame.GridPositionY - GridPositionY;
            if (dx < 0)
            {
                dx = dx * -1;
            }
            if (dy < 0)
            {
                dy = dy * -1;
            }
            if ((dx + dy) <= 6)
            {
                return true;

            }
            return false;
        }

        /// <summary>
        /// find the Path to the coordinates
        /// </summary>
        /// <param name="_x"></param>
        /// <param name="_y"></param>
        /// <returns></returns>
        public bool findPath(int _x, int _y)
        {
            // The target is passed first and the enemy's own field second. Only the call order is
            // shown here.
            List<Vector2> currentPath;

            if (GameManager.Pathfinding.findPathNPCs(_x, _y, this.GridPositionX, this.GridPositionY, out currentPath))
            {
                this.SetPath(currentPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the path, which the enemy will take
        /// </summary>
        /// <param name="currentPath"></param>
        public void SetPath(List<Vector2> currentPath)
        {
            this.CurrentPath = currentPath;
            this.CurrentPathNode = 0;
            this.StartMoving();
        }

        /// <summary>
        /// starts moving to the next field
        /// </summary>
        /// <returns></returns>
        public bool StartMoving()
        {
            if (GameManager.BattleManager.Spielfeld[Convert.ToInt32(CurrentPath[CurrentPathNode].x), Convert.ToInt32(CurrentPath[CurrentPathNode].y)].MovementBlockedEnemies == 0)
            {
                Moving = true;

                AutoFacing(CurrentPath[CurrentPathNode]);
                Animator.SetFloat("speed", 100);

                // Keeps the current height so the model does not sink to floor level while moving.
                Vector3 targetPos = new Vector3(CurrentPath[CurrentPathNode].x * GameManager.BattleManager.UnitsPerField, gameObject.transform.position.y, CurrentPath[CurrentPathNode].y * GameManager.BattleManager.UnitsPerField);
                // To set coordinates
                GridPositionX = Convert.ToInt32(CurrentPath[CurrentPathNode].x);
                GridPositionY = Convert.ToInt32(CurrentPath[CurrentPathNode].y);
                // The tween lasts MovementSpeed seconds, so a larger value means a slower enemy.
                // "OnNodeFinished" is sent as a message to the GameObject.
                iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", MovementSpeed, "oncomplete", "OnNodeFinished", "easetype", iTween.EaseType.linear));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets, in which direction the character must go to get directly to the next node
        /// </summary>
        /// <param name="targetField"></param>
        public void AutoFacing(Vector2 targetField)
        {
            if (targetField.x >= GridPositionX && targetField.y == GridPositionY)
            {
                this.FaceDirection = GameManager.DirectionExtended.East;
            }
            else if (targetField.x <= GridPositionX && targetField.y == GridPositionY)
            {
                this.FaceDirection = GameManager.DirectionExtended.West;
            }
            else if (targetField.x == GridPositionX && targetField.y <= GridPositionY)
            {
                this.FaceDirection = GameManager.DirectionExtended.North;
            }
            else if (targetField.x == GridPositionX && targetField.y >= GridPositionY)
            {
                this.FaceDirection = GameManager.DirectionExtended.South;
            }
            else
            {
                // Along Y, <= and >= together cover every value, so the West, East and log
                // branches below can never run.
                if (targetField.y <= GridPositionY)
                {
                    this.FaceDirection = GameManager.DirectionExtended.North;
                }
                else if (targetField.y >= GridPositionY)
                {
                    this.FaceDirection = GameManager.DirectionExtended.South;
                }
                else if (targetField.x <= GridPositionX)
                {
                    this.FaceDirection = GameManager.DirectionExtended.West;
                }
                else if (targetField.x >= GridPositionX)
                {
                    this.FaceDirection = GameManager.DirectionExtended.East;
                }
                else
                {
                    Debug.Log("facing problem");
                }
            }
            this.SetFacing();
        }

        /// <summary>
        /// Target of the iTween "oncomplete" message.
        /// </summary>
        public void OnNodeFinished()
        {
            OnPathFinished();
        }

        /// <summary>
        /// When the next node is reached, this method is called
        /// </summary>
        public void OnPathFinished()
        {
            this.stopOnNextNode = false;
            this.PathNode++;
            if (this.PathNode >= this.Path.Count)
            {
                this.PathNode = 0;
            }
            Moving = false;
            Animator.SetFloat("speed", 0);

            // An enemy killed in mid-move replays its death animation once it lands.
            if (RemainingLife <= 0)
            {
                Animator.Play("death");
            }
        }

        /// <summary>
        /// sets the Rotation of the UnityEngine.GameObject to the right direction
        /// </summary>
        public void SetFacing()
        {
            switch (this.FaceDirection)
            {
                case GameManager.DirectionExtended.West:
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                    break;
                case GameManager.DirectionExtended.SouthEast:
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, -135, 0));
                    break;
                case GameManager.DirectionExtended.North:
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));
                    break;
                case GameManager.DirectionExtended.SouthWest:
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, -225, 0));
                    break;
                case GameManager.DirectionExtended.East:
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, -270, 0));
                    break;
                case GameManager.DirectionExtended.NorthWest:
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, -315, 0));
                    break;
                case GameManager.DirectionExtended.South:
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, -360, 0));
                    break;
                case GameManager.DirectionExtended.NorthEast:
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, -45, 0));
                    break;
            }
        }

        /// <summary>
        /// The animator plays the "death" animation and the enemy is removed from the battle
        /// </summary>
        public void Death()
        {
            Animator.Play("death");
            GameManager.BattleManager.Enemies.Remove(this);
        }

        /// <summary>
        /// Deletes itself
        /// </summary>
        public void Delete()
        {
            UnityEngine.Object.Destroy(this.gameObject);
            GameManager.BattleManager.Enemies.Remove(this);
        }
    }
}
