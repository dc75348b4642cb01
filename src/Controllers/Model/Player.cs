/*
 * Player runtime state: whether it is hidden, and in which hiding place.
 */
namespace Controllers.Model
{
    public class Player
    {
        public bool IsHidden { get; set; }
        public Unity.HiddingPlaceScript HiddingPlace { get; set; }
    }
}
