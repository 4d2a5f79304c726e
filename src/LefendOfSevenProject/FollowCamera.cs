using LefendOfSevenProject;
using UnityEngine;

namespace LefendOfSevenProject {
    public class FollowCamera : MonoBehaviour {

        [HideInInspector]
        public Transform target; // Alvo da câmera
        public float dampTime;

        [HideInInspector]
        public Vector3 velocity = Vector3.zero; // Velocidade atual
                                                // Start is called before the first frame update
        void Start() {

        }

        // Update is called once per frame
        void Update() {
            // Verifica se o alvo está definido
            if (BattleManager.script.monsterToFollow != null) {
                // The battle's follow target overrides target each frame whenever it is set; once
                // it becomes null the last target keeps being followed.
                target = BattleManager.script.monsterToFollow.transform;
            }

            if (target != null) {

                Vector3 point = Camera.main.WorldToViewportPoint(target.position);
                // Converte a posição alvo em coordenadas de viewport


                Vector3 offset = target.position - Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));

                // Calcula o offset necessário para centralizar o alvo
                Vector3 destination = transform.position + offset;

                // Move suavemente a câmera para a posição de destino
                transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
            }
        }
    }
}
