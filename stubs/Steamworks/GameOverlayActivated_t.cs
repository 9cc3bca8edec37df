// Stands in for Steamworks.NET's GameOverlayActivated_t: the overlay opened (m_bActive != 0) or closed callback data.
namespace Steamworks
{
    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }
}
