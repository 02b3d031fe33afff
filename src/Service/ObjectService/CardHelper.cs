/*
 * Shows a card on an NGUI sprite. The card sprites are named as Card names a card: rank then suit
 * letter ("3S" ... "10H", "JD", "AC", "2H"; see Model.Object.Card). Namespace Service.ObjectService:
 * GaogaeSpecialRankViewScript, the one caller, imports it next to Model.Object, and CardHelper is the
 * only name of that file that Model.Object does not hold.
 */
using Model.Object;

namespace Service.ObjectService
{
    public static class CardHelper
    {
        /// <summary>
        /// Sets the sprite to the card sourceCard (rank * 10 + suit). A value that is no card (rank
        /// outside 3 to 15, suit outside 0 to 3) clears the sprite name, so nothing is shown.
        /// </summary>
        public static void SetCardData(UISprite sprite, int sourceCard)
        {
            Card card = new Card(sourceCard);
            bool isCard = sourceCard >= 0 && card.Rank >= 3 && card.Rank <= 15 && card.Suit <= 3;
            sprite.spriteName = isCard ? card.Name : string.Empty;
        }
    }
}
