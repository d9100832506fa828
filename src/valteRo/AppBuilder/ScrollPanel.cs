/*
 * Rebuilds a grid of item instances from a prefab. ScrollItem only holds an item's background
 * image and title text.
 */
using UnityEngine;
using UnityEngine.UI;


namespace valteRo.AppBuilder {
    public class ScrollItem : MonoBehaviour
    {
        public Image bg;
        public Text title;
    }


    public class ScrollPanel : MonoBehaviour
    {
        public Mask mask;
        public Image image;
        public GridLayoutGroup grid;

        public ScrollRect scrollRect;
        public GameObject itemPrefab;

        /// <summary>
        /// Hidden from the default inspector. A count of zero or less creates no items.
        /// </summary>
        [HideInInspector]
        public int itemCount = 4;

        public void CreateChildren()
        {
            Helpers.DeleteChildren(grid.transform);

            for (int i = 0; i < itemCount; i++)
            {
                GameObject t = Instantiate(itemPrefab, grid.transform);
                // Gives each copy the prefab's name instead of the name that Instantiate generates
                // with a "(Clone)" suffix.
                t.name = itemPrefab.name;
            }
            
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
