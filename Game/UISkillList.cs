/*
 * Builds one UISkill row per entry in playerUpgrades.skills by cloning the template under the same
 * parent, binds each row to its skill, and then hides the template. The total click damage label
 * refreshes whenever any skill or the heroes change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillList : MonoBehaviour
{
    public GameObject skillTemplate;
    public Skills playerUpgrades;
    public Text textTotalPlayerDPS;

    void Start()
    {                
        for (int i = 0; i < playerUpgrades.skills.Length; ++i)
        {
            GameObject goSkill = Instantiate(skillTemplate);
            goSkill.transform.SetParent(skillTemplate.transform.parent, false);
            // Rows are spaced 60 units apart, going down from the template, so the third row (i =
            // 2) sits 120 below it.
            goSkill.transform.localPosition = skillTemplate.transform.localPosition + new Vector3(0.0f, i * -60.0f, 0.0f);
            UISkill uiSkill = goSkill.GetComponent<UISkill>();
            uiSkill.SetSkill(playerUpgrades.skills[i]);
            playerUpgrades.skills[i].onSkillChanged.AddListener(OnSkillChanged);
        }
        skillTemplate.SetActive(false);
        
        OnSkillChanged();
        Heroes.onHeroesChanged.AddListener(OnHeroesChanged);
    }

    void OnDestroy()
    {
        Heroes.onHeroesChanged.RemoveListener(OnHeroesChanged);
    }
    
    void OnSkillChanged()
    {        
        textTotalPlayerDPS.text = ClickerUtils.FormatValue(Skills.GetClickDamage(false));
    }

    void OnHeroesChanged()
    {
        OnSkillChanged();
    }
}
