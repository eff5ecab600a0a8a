/*
 * Holds the spawn and surface-attachment state shared by hero controllers. InstantiateHero flags a
 * checkpoint pattern and picks the spawn surface. It then creates the hero model there, moves the
 * active AudioListener from the camera to the hero, attaches the hero and calls the overridable
 * OnHeroCreated. AttachHeroTo publishes a detach event for the old intersection, records the new
 * intersection and its center, reparents the model under the block, publishes an attach event and
 * then fires the surface's attach triggers. PublishDead sends a death event once while IsDead is
 * false.
 */
using UnityEngine;
using Mechanic.Geometry;


namespace Mechanic.Controller
{
    public class HeroControllerBase : MonoBehaviour
    {
        public GameObject HeroModelPrefab;

        public HeroModel HeroModel { get; set; }

        public LogChecker Log;

        /// <summary>
        /// Set by GetSpawningSurface: false on a checkpoint, otherwise true unless the pattern
        /// provider is in test mode.
        /// </summary>
        protected bool _isSpawnedOnBed = false;
        
        public bool IsControlDisabled { get; set; }

        public bool IsDead { get; set; }

        public Intersection CurrentIntersection;
        public Intersection PrevIntersection;

        private Vector3 _lastAttachedPosition;

        protected HeroStepSpeedProcessor _speedProcessor;

        private void Awake()
        {
            // Fetched once here, so GetSpeedProcessor and PublishDead depend on a
            // HeroStepSpeedProcessor on the same object.
            _speedProcessor = GetComponent<HeroStepSpeedProcessor>();
        }

        public HeroStepSpeedProcessor GetSpeedProcessor()
        {
            return _speedProcessor;
        }

        public GameObject InstantiateHero(Pattern pattern)
        {
          
            var check = pattern.gameObject.GetComponent<Checkpoint>();
            if (check != null)
            {
                
                check.IsHeroJustSpawnedOnCheckpoint = true;
                
            }
            
            Surface4 surface = GetSpawningSurface(pattern);
            Mechanic.Geometry.Block block = surface.Geometry.Block;

            var heroObj = Instantiate(HeroModelPrefab, surface.GetWorldCenter(), Quaternion.identity);

            HeroModel = heroObj.GetComponent<HeroModel>();
            HeroModel.Init(this);

            // Unity expects a single active AudioListener, so the camera's listener is switched
            // off and the hero's is enabled, being added first if it is missing.
            Alg.Singleton<CameraController>.Instance.AudioListener.enabled = false;
            AudioListener listener = HeroModel.gameObject.GetComponent<AudioListener>();
            if (!listener)
            {
                listener = HeroModel.gameObject.AddComponent<AudioListener>();               
            }
            listener.enabled = true;

            // HeroModel must be assigned before this call, because AttachHeroTo reparents its
            // transform.
            AttachHeroTo(surface);

            HeroModel.transform.forward = block.transform.forward;
            
            OnHeroCreated();

            return heroObj;
        }

        protected virtual void OnHeroCreated()
        {
            Alg.Singleton<CameraController>.Instance.SetTargetFollow(HeroModel.transform);
        }
        
        public virtual void AttachHeroTo(Surface4 surface)
        {
            // When there is no current intersection, no detach event is sent.
            if (CurrentIntersection != null)
            {
                var eventDetach = new Events.Gameplay.EventHeroOnDetachedSurface();
                eventDetach.Intersection = CurrentIntersection;
                Events.EventAggregator.Publish(eventDetach);
            }

            // PrevIntersection keeps the surface that was just left.
            PrevIntersection = CurrentIntersection;
            CurrentIntersection = new Intersection()
            {
                Block = surface.Geometry.Block,
                Geometry = surface.Geometry,
                Surface = surface,
                Pattern = surface.Geometry.Block.Pattern
            };

            _lastAttachedPosition = surface.GetWorldCenter();

            HeroModel.transform.parent = surface.Geometry.Block.transform;
            // Reparenting keeps the world scale by adjusting localScale, so resetting it to one
            // makes the model take on the block's scale.
            HeroModel.transform.localScale = Vector3.one;

            var eventAttach = new Events.Gameplay.EventHeroOnAttachedSurface();
            eventAttach.Intersection = CurrentIntersection;
            Events.EventAggregator.Publish(eventAttach);

            TouchSurfaceTrigger(surface);
        }

        public void DetachHero()
        {
            HeroModel.transform.parent = null;
        }

        protected void TouchSurfaceTrigger(Surface4 surface)
        {
            var triggers = surface.GetComponents<TriggerAttachSurface>();
            foreach (var tr in triggers)
            {
                tr.OnAttach();
            }
        }

        public Vector3 GetLastAttachedPosition()
        {
            return _lastAttachedPosition;
        }

        protected void PublishDead()
        {
            // Repeated calls publish only one death event until IsDead is cleared.
            if (IsDead)
            {                
                return;
            }

            if (Log.Normal())
            {
                Debug.Log("OnHeroDead");
            }

            IsDead = true;

            var eventDead = new Events.Gameplay.EventHeroDead();
            eventDead.Intersection = CurrentIntersection;
            // Reads the level name through GameProcessor, so that singleton and its LevelGen must
            // exist.
            eventDead.levelId = Alg.Singleton<GameProcessor>.Instance.LevelGen.LevelConfig.name;
            eventDead.heroSpeed  = _speedProcessor.CurrentSpeed;
            Events.EventAggregator.Publish(eventDead);
        }

        protected Surface4 GetSpawningSurface(Pattern pat)
        {
            var check = pat.gameObject.GetComponent<Checkpoint>();
            if (check != null)
            {
                _isSpawnedOnBed = false;
                return check.SpawningSurface;
            }

            // The true argument includes inactive children, and the spawn surface is the first
            // surface of the first Geometry found.
            var geometry = pat.GetComponentInChildren<Mechanic.Geometry.Geometry>(true);
            _isSpawnedOnBed = !Alg.Singleton<PatternProvider>.Instance.IsInTestMode();
            return geometry.Surfaces[0];
        }

        void OnDrawGizmos()
        {
            // While playing, the hero's facing is drawn as a red line with a sphere one unit
            // ahead, and its up direction as a black sphere.
            if (!Application.isPlaying) return;
            if (HeroModel == null) return;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(HeroModel.transform.position, HeroModel.transform.position + HeroModel.transform.forward);
            Gizmos.DrawWireSphere(HeroModel.transform.position + HeroModel.transform.forward, 0.15f);

            Gizmos.color = Color.black;
            Gizmos.DrawWireSphere(HeroModel.transform.position + HeroModel.transform.up, 0.1f);
        }

        public virtual void Stop()
        {
        }
    }
}
