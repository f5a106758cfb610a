// Stand-ins for the asset packages the scripts name: Cinemachine's virtual camera, the Starter
// Assets' third person controller and its inputs, and PolyStang's car sounds. Each holds only what the
// scripts read or call; the host sets the inputs.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour { }
}

namespace StarterAssets
{
    public class ThirdPersonController : MonoBehaviour
    {
        // Held while the punch input is down.
        public bool IsPunchPressed;
    }

    public class StarterAssetsInputs : MonoBehaviour
    {
        // Set when the change-view input is pressed; the script that handles it clears it.
        public bool changeView;
    }
}

namespace PolyStang
{
    // Plays its clips on the car's AudioSource.
    public class CarSounds : MonoBehaviour
    {
        public AudioClip crankUpSound;
        public AudioClip crankDownSound;

        public void PlayCrankUpSound() => GetComponent<AudioSource>().PlayOneShot(crankUpSound);
        public void PlayCrankDownSound() => GetComponent<AudioSource>().PlayOneShot(crankDownSound);
    }
}
