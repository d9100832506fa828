/*
 * Shows a set of 360 shots on this object's material, each either a photo texture or a video clip
 * played through its VideoPlayer. It also places clickable destination markers that lead to other
 * shots. Each Shot360 asset pairs its dst list of target shots with dstPos, the positions of the
 * markers. Selecting a shot, through currentShot or at start from the saved RoomIndex preference,
 * redraws the material and rebuilds the markers. In play mode, releasing a marker starts a faded
 * transition to its target shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace valteRo.AppBuilder {
    public class Shot360 : ScriptableObject
    {
        public string shotName;
        public ShotType360 type;
        public Texture2D photo;
        public VideoClip video;

        public List<Shot360> dst = new List<Shot360>();
        public List<Vector3> dstPos = new List<Vector3>();
        public Shot360()
        {
            shotName = "New Shot";
        }

        /// <summary>
        /// Adds to both lists together so dst and dstPos stay the same length, which
        /// CreateDestinations relies on.
        /// </summary>
        public void AddDest()
        {
            dst.Add(null);
            dstPos.Add(Vector3.zero);
        }
    }

    public class Sphere360 : MonoBehaviour
    {
        public List<Shot360> shots = new List<Shot360>();
        public GameObject destinationPrefab;
        
        private Renderer _rend;
        private VideoPlayer _player;

        private Animator animator;
        private bool inTransition;

        public List<Transform> destinations = new List<Transform>();

        public int selectedIndex = -1;
        public int selectedDestinationIndex = -1;

        public Renderer rend
        {
            get
            {
                if(_rend == null)
                {
                    _rend = GetComponent<Renderer>();
                }
                return _rend;
            }
        }

        public VideoPlayer player
        {
            get
            {
                if(_player == null)
                {
                    _player = GetComponent<VideoPlayer>();
                }
                return _player;
            }
        }

        public Shot360 currentShot
        {
            get
            {
                if(selectedIndex >= 0)
                {
                    // There is no bounds check here, so selectedIndex must be -1 or a valid index
                    // into shots.
                    return shots[selectedIndex];
                }
                return null;
            }
            set
            {
                if(value != null)
                {
                    int i = shots.FindIndex(s => s == value);
                    selectedIndex = i;
                    RedrawCurrentShot();
                }
                else
                {
                    selectedIndex = -1;
                    DeselectShot();
                }
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            // A missing preference, or one set to -1, falls back to the first shot, so shots must
            // not be empty.
            selectedIndex = PlayerPrefs.GetInt("RoomIndex",-1);
            if(selectedIndex == -1)
            {
                selectedIndex = 0;
            }

            RedrawCurrentShot();

            animator = GetComponent<Animator>();
        }

        public void RedrawCurrentShot()
        {
            if(currentShot.type == ShotType360.Photo360)
            {
                // sharedMaterial is the material asset itself, so the change shows on every
                // renderer that uses it and, in the editor, persists in the asset.
                rend.sharedMaterial.mainTexture = currentShot.photo;
                player.enabled = false;
            }
            else if(currentShot.type == ShotType360.Video360)
            {
                // Video shots clear the texture and rely on the enabled VideoPlayer to show the
                // clip.
                rend.sharedMaterial.mainTexture = null;
                player.clip = currentShot.video;
                player.enabled = true;
            }
            CreateDestinations();
        }

        public void DeselectShot()
        {
            rend.sharedMaterial.mainTexture = null;
            player.enabled = false;
            Helpers.DeleteChildren(transform);
            destinations.Clear();
        }

        public void CreateDestinations()
        {
            Helpers.DeleteChildren(transform);
            destinations.Clear();

            for(int i = 0; i < currentShot.dst.Count; i++)
            {
                GameObject d = Instantiate(destinationPrefab, currentShot.dstPos[i], Quaternion.identity, transform);
                destinations.Add(d.transform);
                // Looks at a point far out along the marker's own position, which turns its
                // forward axis away from the world origin.
                d.transform.LookAt(d.transform.position * 1000f);

                // Outside play mode, the markers are placed without click handlers.
                if (Application.isPlaying)
                {
                    SetDestinationOnClick(d, currentShot.dst[i]);
                }
            }
        }

        public void SetDestinationOnClick(GameObject g, Shot360 dstShot)
        {
            Button3D button = g.GetComponent<Button3D>();
            if(button != null)
            {
                // The listener captures its own target shot, so each marker leads to the shot at
                // the same index of dst.
                button.onRelease.AddListener(()=>StartCoroutine(TransitionRoutine(dstShot)));
            }
        }

        IEnumerator TransitionRoutine(Shot360 dstShot)
        {
            if (inTransition)
            {
                // Clicks that arrive during a running transition are ignored.
                yield break;
            }

            inTransition = true;
            animator.SetTrigger("Fade In");
            // The shot swaps 0.25 s after the Fade In trigger, and the flag clears 0.25 s after
            // Fade Out, for 0.5 s in total.
            yield return new WaitForSeconds(0.25f);

            currentShot = dstShot;
            RedrawCurrentShot();

            animator.SetTrigger("Fade Out");
            yield return new WaitForSeconds(0.25f);

            inTransition = false;
        }
    }
}
