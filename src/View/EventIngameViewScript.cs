/*
 * Toggles the treasure button's sprite between the open and closed names on each click; any other
 * sprite name, or a sender with no UISprite, is left unchanged.
 */
using UnityEngine;

namespace View
{
    public class EventIngameViewScript : ViewScript
    {

        [Header("Button Treasure")]
        public GameObject ButtonTreasure;

        /// <summary>
        /// Sprite names in the atlas; the click handler swaps between exactly these two.
        /// </summary>
        private readonly string TREASURE = "treasure";
        private readonly string TREASURE_CLOSED = "treasure_close";

        void Awake()
        {
            UIEventListener.Get(ButtonTreasure).onClick += ButtonTreasureClick;
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public void ButtonTreasureClick(GameObject sender)
        {
            UISprite sprite = sender.GetComponent<UISprite>();
            if (sprite != null)
            {
                if (sprite.spriteName == TREASURE)
                {
                    sprite.spriteName = TREASURE_CLOSED;
                }
                else if (sprite.spriteName == TREASURE_CLOSED)
                {
                    sprite.spriteName = TREASURE;
                }
            }
        }
    }
}
