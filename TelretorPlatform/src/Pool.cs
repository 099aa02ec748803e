using System.Collections.Generic;

namespace Telretor {
    /// <summary>
    /// Keeps copies of prefab (a Node on an inactive object) under itself. Create reuses a copy
    /// that is not created, else instantiates a new one.
    /// </summary>
    public class Pool : Node {
        public Node prefab;

        readonly List<Node> elements = new List<Node>();

        public override Node Create() {
            elements.RemoveAll(element => !element);
            Node node = elements.Find(element => !element.states.create);
            if (node == null) {
                node = Instantiate(prefab);
                node.transform.SetParent(transform, false);
                elements.Add(node);
            }
            return node.Create();
        }
        public List<Node> GetElements() {
            return elements.FindAll(element => element && element.states.create);
        }
        public void Clear() {
            foreach (Node element in GetElements()) {
                element.Destroy();
            }
        }
        public void Pause() {
            foreach (Node element in elements.FindAll(element => element)) {
                Node_Pause.Pause(element);
            }
        }
        public void Resume() {
            foreach (Node element in elements.FindAll(element => element)) {
                Node_Pause.Resume(element);
            }
        }
    }
}
