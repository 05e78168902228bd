/*
 * Holds one stored favourite as a channel id plus a sort number that defaults to zero.
 */
namespace Ardio
{
    public class FavItem
    {
        public int favId { get; set; }
        public int sortNo = 0;

        /// <summary>
        /// Initializes an favItem.
        /// </summary>
        public FavItem(int favId, int sortNo = 0)
        {
            this.favId = favId;
            this.sortNo = sortNo;
        }
    }
}
