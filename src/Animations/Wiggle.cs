/*
 * Moves an object back and forth around its starting position, picking a fresh random target
 * within wiggleDist each time it arrives. WiggleTarget sets the target and records in _pos whether
 * the target lies ahead or behind. Update moves toward the target and calls WiggleTarget again
 * once the object has reached or passed it.
 */
using UnityEngine;

namespace Assets.Scripts.Animations
{
    public class Wiggle : MonoBehaviour
    {

        /// <summary>
        /// Measured in units per second, since the MoveTowards step is speed times deltaTime.
        /// </summary>
        public float speed = 0.01f;
        public float wiggleDist = 0.1f;
        private bool _pos;
        private Vector3 _target;
        private Vector3 _init;
        public bool wiggleX;
        public bool wiggleY;
        public bool wiggleZ;

        void Start()
        {
            _init = transform.position;
            _target = transform.position;
            WiggleTarget();
        }
        void Update()
        {

            float steps = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, _target, steps);
            if (transform.position.z >= _target.z && wiggleZ || transform.position.x >= _target.x && wiggleX
                || transform.position.y >= _target.y && wiggleY)
            {
                if (_pos == true)
                {
                    WiggleTarget();
                    return;
                }
            }
            if (transform.position.z <= _target.z && wiggleZ || transform.position.x <= _target.x && wiggleX
                || transform.position.y <= _target.y && wiggleY)
            {
                if (_pos == false)
                {
                    WiggleTarget();
                }
            }
        }
        void WiggleTarget()
        {
            // Each enabled axis rebuilds _target from _init, so when several flags are on, only
            // the last one (Z over Y over X) ends up offset.
            if (wiggleX)
            {
                _target = new Vector3(Random.Range(_init.x - wiggleDist, _init.x + wiggleDist), _init.y, _init.z);
            }
            if (wiggleY)
            {
                _target = new Vector3(_init.x, Random.Range(_init.y - wiggleDist, _init.y + wiggleDist), _init.z);
            }
            if (wiggleZ)
            {
                _target = new Vector3(_init.x, _init.y, Random.Range(_init.z - wiggleDist, _init.z + wiggleDist));
            }
            // Compares coordinate sums: true means the target lies in the increasing direction, so
            // Update then watches for >= rather than <=.
            if (_target.z + _target.x + _target.y > transform.position.z + transform.position.x + transform.position.y)
            {
                _pos = true;
            }
            else
            {
                _pos = false;
            }
        }
    }
}
