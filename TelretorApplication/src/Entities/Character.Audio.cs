/*
 * Declares an empty serializable Audio struct nested in Character.
 */
namespace Telretor.Application.Entities
{
    public partial class Character
    {
        [System.Serializable]
        public struct Audio
        {
        }
    }
}
