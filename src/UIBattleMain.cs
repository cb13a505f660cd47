using UnityEngine;

public class UIBattleMain : MonoBehaviour
{
}
