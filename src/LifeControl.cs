/// <summary>
/// Health controller for a mob. When lifeControl is set, this instance only forwards damage to the
/// LifeControl or PlayerScript on that object, and it skips the camera lookup, the bar drawing and
/// most of the death cleanup.
/// </summary>
[System.Serializable]
public class LifeControl : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject lifeControl;
    //объект, которому будет заноситься информацию о смерти и сиюсекундном получении урона
    //Для эффекта тряски модели моба
    public float hitRotationMistake = 10f;
    //точность остановки тряски(для макс. угла отклонения на 90 необходимо поставить 10)
    public HitRotateObject[] hitRotateObjects;
    //массив, содержащий настройки тряски для каждой из частей тела, необходимый для поворота этих самых частей тела
    //Конец Для эффекта тряски модели моба
    public int ScoreToChart;
    //вносимый вклад в общее очков за убийство
    public float hitPoints = 100f;
    //количество оставшихся хит-поинтов
    private float maxHP;
    //максимальное количество доступных хит-поинтов
    public UnityEngine.AudioClip deathSound;
    //звук, воспроизводимый при смерти моба
    //Эти параметры необоходимы для наложения случайного звучания смерти
    public float minPitchCoef = 0.7f;
    //минимальное значение питча звука смерти
    public float maxPitchCoef = 1.3f;
    //максимальное значение питча звука смерти
    public float normalPitch = 1f;
    //обычное значение питча для замены его на питч со случайным значением
    //Конец этих параметров
    public float deathAnimationSpeedCoeff = 1f;
    //коэффициент скорости анимации смерти
    public float destroyColliderTimer = 2f;
    //время удаления коллайдера со сцены, необходимо для "расслабления" рэгдола
    public float stepToUnderground = 1f;
    //насколько глубоко моб врастет в пол
    public float restTime = 2f;
    //продолжительность эффектов смерти
    [UnityEngine.HideInInspector]
    public DeathObject deathReplacementKillSelf;
    public DeathObject deathReplacementStandartKillSelf;
    public DeathObject deathReplacementChildKillSelf;
    public WeaponScript[] Guns;
    public DeathObject[] deathReplacementStandart;
    public DeathObject[] deathReplacementChild;
    [UnityEngine.HideInInspector]
    public DeathObject[] deathReplacement;
    private int deathTime;
    [UnityEngine.HideInInspector]
    public bool deathReplaced;
    //определяет, должен ли моб анимированно погружаться в пол или просто исчезать
    //переменные для таблицы полученых и потерянных хит-поинтов у мобов
    public bool showHP;
    //опеределяет, нужно ли показывать полосу здоровья
    public UnityEngine.Texture textureHP;
    public bool visualiseHP;
    //определяет, нужно ли рисовать прогресс жизни
    public float pixelsWidthHP;
    public float pixelsHeightHP;
    public UnityEngine.Transform shiftFromTransform;
    //смещение в координатах моба - обычно сюда выбирается transform самого моба
    public UnityEngine.Vector3 shiftVisualisationHP;
    //смещение относительно координат моба в игровом мире
    public UnityEngine.Vector2 shiftOnScreenHP;
    //смещение полосы здоровья относительно позиции перед наложением - в координатах экрана
    public float showTimer = 0.4f;
    //как сильно должна быть закрыта полоса здоровья
    private float hideTime;
    //время, до которого не нужно закрывать полосу здоровья
    private float coefHP = 1f;
    //коэффициент ширины полосы здоровья в зависимости от количества хит-поинтов
    private float HPWidth;
    private UnityEngine.Camera cam;
    private bool checkingShowTime;
    //метод не выполняется повторно, не дожидаясь когда отработает текущий
    //для предотвращения попыток удалить одним существом один и тот-же объект две или более раза
    public bool dontPlus1;
    //скрипты сущесвты, способные нанести физ. урон по владельцу этого
    public UnityScript.Lang.Array attackingTowerAI = new UnityScript.Lang.Array();
    public bool dispatchApplyDamageEvent;
    //будет ли вызываться при получении урона событие через скрипт MobAbilitiesScript
    [UnityEngine.HideInInspector]
    public MemManagementScr MemManagement;
    public AdditivePartsObjects[] additiveParts;
    //объекты, накладываемые при смерти
    private float inGameDeathAnimLength;
    [UnityEngine.HideInInspector]
    public nextState NexState;
    //для отсылки информации о смерти
    public string playerTag = "Player";
    public string GameStatesName = "GameStates";
    public string MemoryManagementName = "MemoryManagement";
    public bool slowMode;
    //отключает вывод информации об убийстве объекта класса
    public float mobHeight;
    //высота "тела" моба, при достижении этого лимита заглубления в пол моб уничтожается
    public string[] BehavioursNotDestroy = new string[] { "BurningEffect" };
    //не удалять при смерти скрипты из этого массива(подходит при огне на мобе, чтобы эффект не убился раньше времени)
    public MainSettingsController mainSettingsControllerScr;
    [UnityEngine.HideInInspector]
    public UnityEngine.Quaternion deathRotation = UnityEngine.Quaternion.identity;
    public bool bloodEffectEnabled = true;
    //автоматическая работа с аниматором для получения в срок эффектов крови
    private bool bloodOnMob;
    //нанесено ли кровь на моба, так как покраска происходит в Update
    public float bloodInstPercentage = 80f;
    //процент здоровья,выше которого добавляемый эффект будет применен на объекты сразу-же за выбором(мертвые и в смяти)
    public int bloodyLayer = 20;
    //все рендереры, влияющие на кровь, станут дочерними данного объекта, для переопределения крови без необходимости наложения материала одного
    [UnityEngine.HideInInspector]
    public CastSound castSound;
    private bool applyingDamage;
    //для синхронизации подачи урона при использовании только одного скрипта LifeControl
    //Для эффекта тряски модели моба
    private bool hitDancingOn;
    private bool rotatingHit;
    //это для первоначальной покачки моба
    private bool increaseHitAngle = true;
    //угол поворота увеличивается если true
    public bool canInstCoins = true;
    //может ли существо уронить монетку
    private UnityScript.Lang.Array anglesArr = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array rotationsArr = new UnityScript.Lang.Array();
    //для динамического изменения размера массивов
    private float[] rotations;
    private float[] angles;
    public bool lockDamage;
    //нельзя нанести урон данному объекту - может пригодиться в будущем
    //Конец для эффекта тряски модели моба
    public virtual DeathObject[] AssignArrayDeathObjects(DeathObject[] arr1, DeathObject[] arr2)
    {
        UnityScript.Lang.Array tempArray = new UnityScript.Lang.Array();
        DeathObject sm;
        foreach (DeathObject el in arr2)
        {
            sm = new DeathObject();
            sm.Assign(el);
            tempArray.Add(sm);
        }
        arr1 = tempArray.ToBuiltin(typeof(DeathObject)) as DeathObject[];
        return arr1;
    }

    public virtual void Awake()
    {
        //Client
        if (!lifeControl)
        {
            cam = UnityEngine.GameObject.FindWithTag("MainCamera").camera;
            UnityEngine.GameObject GameStates = UnityEngine.GameObject.Find(MemoryManagementName);
            //поиск игрового состояния
            if (GameStates)
                MemManagement = GameStates.GetComponent(typeof(MemManagementScr)) as MemManagementScr;
            //тут происходит извлечение из коллайдера моба его высоты
            if (gameObject.GetComponent(typeof(UnityEngine.BoxCollider)))
                mobHeight = (gameObject.GetComponent(typeof(UnityEngine.BoxCollider)) as UnityEngine.BoxCollider).size.y;
            else if (gameObject.GetComponent(typeof(UnityEngine.SphereCollider)))
                mobHeight = (gameObject.GetComponent(typeof(UnityEngine.SphereCollider)) as UnityEngine.SphereCollider).radius;
        }
        // Runs even when lifeControl is set, and uses only the x scale. For example, a box
        // collider with size.y 2 and scale 1.5 gives mobHeight 3. With a SphereCollider the radius
        // is used, not the diameter.
        mobHeight *= transform.localScale.x;
        // Death decrements this counter under the same dontPlus1 check, so the two must stay gated
        // by the same flag to keep the count balanced.
        if (!dontPlus1)
            MemManagement.AliveMobsOnScene++;
    }

    public virtual void Start()
    {
        mainSettingsControllerScr = MainSettingsController.registry.msc;
        castSound = MainSettingsController.registry.audioManager.castSound;
        // The Inspector value of hitPoints becomes the maximum. This must happen before HPWidth is
        // computed. If hitPoints starts at 0, then 0/0 in float arithmetic makes HPWidth NaN.
        maxHP = hitPoints;
        if (showHP)
            HPWidth = pixelsWidthHP * hitPoints / maxHP;
        // The blocks below resolve audio channel IDs for every death effect prefab ahead of time.
        // An index below zero means the ID is not resolved yet, so a clip is looked up only once.
        // The ID is stored on the referenced prefab's component, so other users of that prefab see
        // it already set. AudioForEffects takes precedence, and RandomSoundOnAwake is checked only
        // when it is absent.
        AudioForEffects aos;
        //переменная для сравнения полученного значения
        RandomSoundOnAwake ros;
        if (deathReplacementStandart.Length != 0)
        {
            foreach (DeathObject i in deathReplacementStandart)
            {
                aos = null;
                ros = null;
                //если объект присутствует
                if (i.deathEffect != null)
                {
                    aos = i.deathEffect.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
                    //проверка есть ли объект в префабе на присутствие такого скрипта - AudioForEffects
                    if (aos != null)
                    {
                        //проверка количества звуков способных воспроизводиться
                        if (aos.sound.Length != 0)
                        {
                            foreach (EffectSound es in aos.sound)
                            {
                                if (es.index < 0)
                                {
                                    es.index = MainSettingsController.registry.audioManager.getChannelID(es.audio);
                                }
                            }
                        }
                    }
                    else
                    {
                        //если в объекте нет искомого скрипта то произвести поиск его
                        ros = i.deathEffect.GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
                        //есть ли у объекта префаба скрипт, способный на рандомизацию объектов
                        if (ros != null && ros.soundArray.Length != 0)
                        {
                            //проверка количества объектов способных воспроизводиться
                            foreach (RandSound rs in ros.soundArray)
                            {
                                if (rs.index < 0)
                                {
                                    rs.index = MainSettingsController.registry.audioManager.getChannelID(rs.clip);
                                }
                            }
                        }
                    }
                }
            }
        }
        if (deathReplacementChild.Length != 0)
        {
            foreach (DeathObject i in deathReplacementChild)
            {
                aos = null;
                ros = null;
                //если объект присутствует
                if (i.deathEffect != null)
                {
                    aos = i.deathEffect.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
                    //проверка есть ли объект в префабе на присутствие такого скрипта - AudioForEffects
                    if (aos != null)
                    {
                        //проверка количества звуков способных воспроизводиться
                        if (aos.sound.Length != 0)
                        {
                            foreach (EffectSound es in aos.sound)
                            {
                                if (es.index < 0)
                                {
                                    es.index = MainSettingsController.registry.audioManager.getChannelID(es.audio);
                                }
                            }
                        }
                    }
                    else
                    {
                        //если в объекте нет искомого скрипта то произвести поиск его
                        ros = i.deathEffect.GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
                        //есть ли у объекта префаба скрипт, способный на рандомизацию объектов
                        if (ros != null && ros.soundArray.Length != 0)
                        {
                            //проверка количества объектов способных воспроизводиться
                            foreach (RandSound rs in ros.soundArray)
                            {
                                if (rs.index < 0)
                                {
                                    rs.index = MainSettingsController.registry.audioManager.getChannelID(rs.clip);
                                }
                            }
                        }
                    }
                }
            }
        }
        aos = null;
        ros = null;
        //если объект присутствует
        if (deathReplacementStandartKillSelf.deathEffect != null)
        {
            aos = deathReplacementStandartKillSelf.deathEffect.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
            //проверка есть ли объект в префабе на присутствие такого скрипта - AudioForEffects
            if (aos != null)
            {
                //проверка количества звуков способных воспроизводиться
                if (aos.sound.Length != 0)
                {
                    foreach (EffectSound es in aos.sound)
                    {
                        if (es.index < 0)
                        {
                            es.index = MainSettingsController.registry.audioManager.getChannelID(es.audio);
                        }
                    }
                }
            }
            else
            {
                //если в объекте нет искомого скрипта то произвести поиск его
                ros = deathReplacementStandartKillSelf.deathEffect.GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
                //есть ли у объекта префаба скрипт, способный на рандомизацию объектов
                if (ros != null && ros.soundArray.Length != 0)
                {
                    //проверка количества объектов способных воспроизводиться
                    foreach (RandSound rs in ros.soundArray)
                    {
                        if (rs.index < 0)
                        {
                            rs.index = MainSettingsController.registry.audioManager.getChannelID(rs.clip);
                        }
                    }
                }
            }
        }
        aos = null;
        ros = null;
        //если объект присутствует
        if (deathReplacementChildKillSelf.deathEffect != null)
        {
            aos = deathReplacementChildKillSelf.deathEffect.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
            //проверка есть ли объект в префабе на присутствие такого скрипта - AudioForEffects
            if (aos != null)
            {
                //проверка количества звуков способных воспроизводиться
                if (aos.sound.Length != 0)
                {
                    foreach (EffectSound es in aos.sound)
                    {
                        if (es.index < 0)
                        {
                            es.index = MainSettingsController.registry.audioManager.getChannelID(es.audio);
                        }
                    }
                }
            }
            else
            {
                //если в объекте нет искомого скрипта то произвести поиск его
                ros = deathReplacementChildKillSelf.deathEffect.GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
                //есть ли у объекта префаба скрипт, способный на рандомизацию объектов
                if (ros != null && ros.soundArray.Length != 0)
                {
                    //проверка количества объектов способных воспроизводиться
                    foreach (RandSound rs in ros.soundArray)
                    {
                        if (rs.index < 0)
                        {
                            rs.index = MainSettingsController.registry.audioManager.getChannelID(rs.clip);
                        }
                    }
                }
            }
        }
        // GetComponentInChildren also searches this object itself. Only the first
        // InstantiateGOOnLoad found is handled.
        InstantiateGOOnLoad instContentScrips = gameObject.GetComponentInChildren(typeof(InstantiateGOOnLoad)) as InstantiateGOOnLoad;
        if (instContentScrips != null)
        {
            for (int k = 0; k < instContentScrips.GO.Length; k++)
            {
                aos = null;
                ros = null;
                //если объект присутствует
                if (instContentScrips.GO[k] != null)
                {
                    aos = instContentScrips.GO[k].GetComponent(typeof(AudioForEffects)) as AudioForEffects;
                    //проверка есть ли объект в префабе на присутствие такого скрипта - AudioForEffects
                    if (aos != null)
                    {
                        //проверка количества звуков способных воспроизводиться
                        if (aos.sound.Length != 0)
                        {
                            foreach (EffectSound es in aos.sound)
                            {
                                if (es.index < 0)
                                {
                                    es.index = MainSettingsController.registry.audioManager.getChannelID(es.audio);
                                }
                            }
                        }
                    }
                    else
                    {
                        //если в объекте нет искомого скрипта то произвести поиск его
                        ros = instContentScrips.GO[k].GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
                        //есть ли у объекта префаба скрипт, способный на рандомизацию объектов
                        if (ros != null && ros.soundArray.Length != 0)
                        {
                            //проверка количества объектов способных воспроизводиться
                            foreach (RandSound rs in ros.soundArray)
                            {
                                if (rs.index < 0)
                                {
                                    rs.index = MainSettingsController.registry.audioManager.getChannelID(rs.clip);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Picks the active death sets from the settings mode. With no settings controller, the
        // standard set is used. If the chosen array is empty, deathReplacement keeps its previous
        // value. The array is shared by reference, while the KillSelf entry is copied with Assign.
        if (mainSettingsControllerScr)
        {
            if (mainSettingsControllerScr.modeOfEffects == ModeOfEffects.standart)
            {
                if (deathReplacementStandart.Length != 0)
                    deathReplacement = deathReplacementStandart;
                if (deathReplacementStandartKillSelf.deathEffect)
                    deathReplacementKillSelf.Assign(deathReplacementStandartKillSelf);
            }
            else if (mainSettingsControllerScr.modeOfEffects == ModeOfEffects.child)
            {
                if (deathReplacementChild.Length != 0)
                    deathReplacement = deathReplacementChild;
                if (deathReplacementChildKillSelf.deathEffect)
                    deathReplacementKillSelf.Assign(deathReplacementChildKillSelf);
            }
        }
        else
        {
            if (deathReplacementStandart.Length != 0)
                deathReplacement = deathReplacementStandart;
            if (deathReplacementStandartKillSelf.deathEffect)
                deathReplacementKillSelf.Assign(deathReplacementStandartKillSelf);
        }
    }

    //show HP features
    public virtual System.Collections.IEnumerator CheckHPShowTime()
    {
        // The flag keeps this to a single poller per mob. Later hits only push hideTime forward,
        // and the running loop picks up the new value.
        if (!checkingShowTime)
        {
            checkingShowTime = true;
            while (hideTime > UnityEngine.Time.time)
            {
                // Polls at one fifth of showTimer. With showTimer 0.4 that is every 0.08 s, so the
                // bar can hide up to 0.08 s after hideTime.
                yield return new UnityEngine.WaitForSeconds(showTimer / 5f);
            }
            SetHPBarVision(false);
            checkingShowTime = false;
        }
    }

    public virtual void ApplyDamage(float damage)
    {
        // A locked object drops the damage entirely, including the shake.
        if (lockDamage)
            return;
        // Shake parameters are only rolled when no shake is running, so hits during a shake do not
        // restart it.
        if (!hitDancingOn)
        {
            int ui = 0;
            rotationsArr.Clear();
            anglesArr.Clear();
            for (ui = 0; ui < hitRotateObjects.Length; ui++)
            {
                rotationsArr.Add(MainSettingsController.registry.Randomize(hitRotateObjects[ui].minRotateAngle, hitRotateObjects[ui].maxRotateAngle));
                anglesArr.Add(0f);
                // Counts the enabled axes and then picks one of them at random, in x, y, z order.
                // For example, with only y and z enabled, affectedAxis is 2: a draw of 1 selects y
                // and a draw of 2 selects z. With no axis enabled, all axis flags stay false and
                // the part is never rotated, although its angle still advances in LateUpdate.
                int affectedAxis = 3;
                hitRotateObjects[ui].axis.x = false;
                hitRotateObjects[ui].axis.y = false;
                hitRotateObjects[ui].axis.z = false;
                if (!hitRotateObjects[ui].availableAngles.x)
                    affectedAxis--;
                if (!hitRotateObjects[ui].availableAngles.y)
                    affectedAxis--;
                if (!hitRotateObjects[ui].availableAngles.z)
                    affectedAxis--;
                if (affectedAxis != 0)
                {
                    int randRotatingAxis = MainSettingsController.registry.Randomize(1, affectedAxis);
                    bool axisNotSelected = true;
                    if (hitRotateObjects[ui].availableAngles.x)
                    {
                        randRotatingAxis--;
                        if (randRotatingAxis == 0)
                        {
                            hitRotateObjects[ui].axis.x = true;
                            axisNotSelected = false;
                        }
                    }
                    if (axisNotSelected)
                    {
                        if (hitRotateObjects[ui].availableAngles.y)
                        {
                            randRotatingAxis--;
                            if (randRotatingAxis == 0)
                            {
                                hitRotateObjects[ui].axis.y = true;
                                axisNotSelected = false;
                            }
                        }
                        if (axisNotSelected && hitRotateObjects[ui].availableAngles.z)
                        {
                            randRotatingAxis--;
                            if (randRotatingAxis == 0)
                                hitRotateObjects[ui].axis.z = true;
                        }
                    }
                }
            }
            // Rebuilt on every new shake so both arrays always match hitRotateObjects in length
            // and index.
            rotations = rotationsArr.ToBuiltin(typeof(float)) as float[];
            angles = anglesArr.ToBuiltin(typeof(float)) as float[];
            // Only signs.x is read, and it sets the sign for whichever axis was chosen. A random
            // sign comes from the parity of a draw between 0 and 100.
            for (ui = 0; ui < hitRotateObjects.Length; ui++)
                if (hitRotateObjects[ui].signs.x == signChoice.minus)
                    rotations[ui] = rotations[ui] * -1;
                else if (hitRotateObjects[ui].signs.x == signChoice.random)
                {
                    int randSigns = MainSettingsController.registry.Randomize(0, 100);
                    int res = randSigns % 2;
                    if (res != 0)
                        rotations[ui] = rotations[ui] * -1;
                }
            // Every shake starts in the outward phase.
            increaseHitAngle = true;
            hitDancingOn = true;
        }
        //если объект не имеет главного, к которому следует применить урон
        if (!lifeControl)
            StartCoroutine(ApplyingDamage(damage));
        else
            ApplyDamageToMain(damage);
    }

    public virtual System.Collections.IEnumerator ApplyingDamage(float damage)
    {
        MobAbilitiesScript def;
        // Waits while another call is applying damage, so the subtractions from overlapping
        // coroutines happen one after another.
        while (applyingDamage)
            yield return null;
        //событие GotHit получения урона
        if (dispatchApplyDamageEvent)
        {
            def = gameObject.GetComponent(typeof(MobAbilitiesScript)) as MobAbilitiesScript;
            if (def)
                def.dispatchEvent("GotHit");
        }
        // The GotHit event above fires even when hitPoints is already 0.
        applyingDamage = true;
        // Once hitPoints reaches 0, later damage is ignored. This guard is what keeps Death from
        // starting twice.
        if (hitPoints > 0)
        {
            hitPoints -= damage;
            // The clamp keeps hitPoints at exactly 0 for the equality check below, and keeps the
            // bar width from going negative.
            if (hitPoints < 0)
                hitPoints = 0;
            //show HP features
            if (showHP)
            {
                // Example: pixelsWidthHP 100, maxHP 200 and hitPoints 50 give a width of 25 px.
                HPWidth = pixelsWidthHP * hitPoints / maxHP;
                hideTime = UnityEngine.Time.time + showTimer;
                SetHPBarVision(true);
            }
            //для перекраски модели для визуализации получения урона
            if (bloodEffectEnabled && !bloodOnMob && hitPoints <= maxHP * bloodInstPercentage / 100f && deathReplacement.Length != 0)
            {
                for (int n = 0; n < deathReplacement.Length; n++)
                    if (deathReplacement[n].renderers.Length != 0)
                    {
                        //перемещение всех рендереров которые будут отображать кровь в слой для Render Texture
                        foreach (UnityEngine.Renderer renderer in deathReplacement[n].renderers)
                        {
                            renderer.gameObject.layer = bloodyLayer;
                        }
                        break;
                    }
            }
            if (hitPoints == 0)
                StartCoroutine(Death());
            else if (showHP)
                StartCoroutine(CheckHPShowTime());
            applyingDamage = false;
        }
    }

    /// <summary>
    /// LifeControl on the main object is tried first, then PlayerScript. If the main object has
    /// neither, the damage is dropped. The main LifeControl also runs its own shake.
    /// </summary>
    public virtual void ApplyDamageToMain(float damage)
    {
        LifeControl lvs = null;
        lvs = lifeControl.GetComponent("LifeControl") as LifeControl;
        if (lvs)
            lvs.ApplyDamage(damage);
        else
        {
            PlayerScript pld = null;
            pld = lifeControl.GetComponent("PlayerScript") as PlayerScript;
            if (pld)
                pld.ApplyDamage(damage);
        }
    }

    /// <summary>
    /// Uses the same selection rules as the end of Start. Any other mode leaves both sets
    /// unchanged. Audio IDs are not re-resolved here.
    /// </summary>
    public virtual void ChangeEffectType(ModeOfEffects mode)
    {
        if (mode == ModeOfEffects.standart)
        {
            if (deathReplacementStandart.Length != 0)
                deathReplacement = deathReplacementStandart;
            if (deathReplacementStandartKillSelf.deathEffect)
                deathReplacementKillSelf.Assign(deathReplacementStandartKillSelf);
        }
        else if (mode == ModeOfEffects.child)
        {
            if (deathReplacementChild.Length != 0)
                deathReplacement = deathReplacementChild;
            if (deathReplacementChildKillSelf.deathEffect)
                deathReplacementKillSelf.Assign(deathReplacementChildKillSelf);
        }
    }

    /// <summary>
    /// LateUpdate runs after animation has posed the parts, so the angles below are added on top of
    /// this frame's pose. Rotation is applied through world eulerAngles, not local ones.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (hitDancingOn)
        {
            //вторая версия модуля, где есть параметр времени прямого и обратного движения
            int ui = 0;
            UnityEngine.Quaternion rotation;
            UnityEngine.Vector3 euler;
            if (increaseHitAngle)
            {
                for (ui = 0; ui < hitRotateObjects.Length; ui++)
                {
                    // Example: rotations 30 and rotationHitTime 0.2 give 150 degrees per second,
                    // so the peak is reached in about 0.2 s.
                    angles[ui] += rotations[ui] * UnityEngine.Time.deltaTime / hitRotateObjects[ui].rotationHitTime;
                    // The first part to reach its peak switches all parts to the return phase. The
                    // break skips the remaining parts for that frame.
                    if (UnityEngine.Mathf.Abs(angles[ui]) >= UnityEngine.Mathf.Abs(rotations[ui]))
                    {
                        increaseHitAngle = false;
                        break;
                    }
                    if (hitRotateObjects[ui].axis.x)
                    {
                        rotation = hitRotateObjects[ui].@object.transform.rotation;
                        euler = rotation.eulerAngles;
                        euler.x += angles[ui];
                        rotation.eulerAngles = euler;
                        hitRotateObjects[ui].@object.transform.rotation = rotation;
                        //поворотирование угла тела
                    }
                    else if (hitRotateObjects[ui].axis.y)
                    {
                        rotation = hitRotateObjects[ui].@object.transform.rotation;
                        euler = rotation.eulerAngles;
                        euler.y += angles[ui];
                        rotation.eulerAngles = euler;
                        hitRotateObjects[ui].@object.transform.rotation = rotation;
                        //поворотирование угла тела
                    }
                    else if (hitRotateObjects[ui].axis.z)
                    {
                        rotation = hitRotateObjects[ui].@object.transform.rotation;
                        euler = rotation.eulerAngles;
                        euler.z += angles[ui];
                        rotation.eulerAngles = euler;
                        hitRotateObjects[ui].@object.transform.rotation = rotation;
                        //поворотирование угла тела
                    }
                }
            }
            else
            {
                for (ui = 0; ui < hitRotateObjects.Length; ui++)
                {
                    angles[ui] -= rotations[ui] * UnityEngine.Time.deltaTime / hitRotateObjects[ui].rotationHitTime;
                    // The return phase ends for every part as soon as the first part's angle is
                    // within hitRotationMistake of zero. For example, a peak of 30 with a mistake
                    // of 10 stops at about 10 degrees. A mistake larger than the peak ends the
                    // return phase on its first frame. Angles are only reset when the next shake
                    // is rolled.
                    if (UnityEngine.Mathf.Abs(angles[ui]) <= hitRotationMistake)
                    {
                        hitDancingOn = false;
                        break;
                    }
                    if (hitRotateObjects[ui].axis.x)
                    {
                        rotation = hitRotateObjects[ui].@object.transform.rotation;
                        euler = rotation.eulerAngles;
                        euler.x += angles[ui];
                        rotation.eulerAngles = euler;
                        hitRotateObjects[ui].@object.transform.rotation = rotation;
                        //поворотирование угла тела
                    }
                    else if (hitRotateObjects[ui].axis.y)
                    {
                        rotation = hitRotateObjects[ui].@object.transform.rotation;
                        euler = rotation.eulerAngles;
                        euler.y += angles[ui];
                        rotation.eulerAngles = euler;
                        hitRotateObjects[ui].@object.transform.rotation = rotation;
                        //поворотирование угла тела
                    }
                    else if (hitRotateObjects[ui].axis.z)
                    {
                        rotation = hitRotateObjects[ui].@object.transform.rotation;
                        euler = rotation.eulerAngles;
                        euler.z += angles[ui];
                        rotation.eulerAngles = euler;
                        hitRotateObjects[ui].@object.transform.rotation = rotation;
                        //поворотирование угла тела
                    }
                }
            }
        }
    }

    //Конец для эффекта тряски модели моба
    public virtual System.Collections.IEnumerator Death()
    {
        gameObject.layer = 23;
        // Entries that are not TowerAI are skipped. Clearing the target stops the towers from
        // tracking this mob.
        foreach (object tower in attackingTowerAI)
        {
            TowerAI towerAI = tower as TowerAI;
            if (towerAI != null)
            {
                towerAI.target = null;
            }
        }
        MobAbilitiesScript def;
        //событие Death о смерти
        if (dispatchApplyDamageEvent)
        {
            def = gameObject.GetComponent(typeof(MobAbilitiesScript)) as MobAbilitiesScript;
            if (def)
                def.dispatchEvent("Death");
        }
        // This pairs with the increment in Awake.
        if (!dontPlus1)
            MemManagement.AliveMobsOnScene--;
        UnityEngine.GameObject currState = MainSettingsController.registry.currentState;
        //если не экспортированный кусок кода, а полноценный с менеджером игровых состояний
        if (currState)
        {
            StateScr staSc = currState.GetComponent(typeof(StateScr)) as StateScr;
            // The bonus coroutine runs on the state object, so it keeps going after this mob is
            // destroyed.
            staSc.StartCoroutine(staSc.GenBonus(transform.gameObject, canInstCoins));
            //спаун монеток с поворотом определённым с данного объекта
            nextState nestSc = currState.GetComponent(typeof(nextState)) as nextState;
            if (nestSc)
                nestSc.MobKilled(gameObject);
        }
        // gravityOn is read before the scripts are disabled. With gravity on, the rigidbody is
        // kept and no death effect or death sound is spawned.
        bool grav = false;
        if (gameObject.GetComponent(typeof(MobScript)))
            grav = (gameObject.GetComponent(typeof(MobScript)) as MobScript).gravityOn;
        if (GetComponent(typeof(MobScript)))
            (GetComponent(typeof(MobScript)) as MobScript).SetAttackPointsActive(false);
        // Sub-parts stop here. The main object's own Death does the rest of the cleanup.
        if (lifeControl)
            yield break;
        if (GetComponent(typeof(Bonus)))
            (GetComponent(typeof(Bonus)) as Bonus).GenBonus();
        // Disables every other MonoBehaviour on this object, except those whose full type name
        // (GetType().ToString()) is listed in BehavioursNotDestroy. This component stays enabled,
        // so OnGUI and LateUpdate keep running.
        UnityEngine.Component[] bh = GetComponents(typeof(UnityEngine.MonoBehaviour));
        bool allow;
        string strOfType;
        foreach (UnityEngine.MonoBehaviour ab in bh)
        {
            allow = true;
            strOfType = ab.GetType().ToString();
            //если скрипт найден в массиве скриптов, которые нельзя уничтожать, то он не отключается
            foreach (string scriptsNotDestroyAllow in BehavioursNotDestroy)
                if (scriptsNotDestroyAllow == strOfType)
                {
                    allow = false;
                    break;
                }
            if (ab != this && allow)
                ab.enabled = false;
        }
        UnityEngine.Rigidbody rigidScriptComp = transform.gameObject.GetComponent(typeof(UnityEngine.Rigidbody)) as UnityEngine.Rigidbody;
        if (rigidScriptComp && !grav)
            Destroy(rigidScriptComp);
        //уничтожение компонента rigidbody если он был
        UnityEngine.GameObject playerObjects = UnityEngine.GameObject.FindWithTag(playerTag);
        if (playerObjects)
        {
            UnityEngine.Transform player = playerObjects.transform;
            PlayerScript playerSc = player.gameObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
            if (playerSc)
                playerSc.ScoreToChart += ScoreToChart;
        }
        bool respEffect = true;
        int effectToReplace = 0;
        //если же смерть при помощи особого эффекта была применена, то...
        if (deathReplaced)
        {
            //HP Features
            if (showHP)
                SetHPBarVision(false);
            Destroy(gameObject);
            yield break;
        }
        // Picks a random index from 0 to Length - 1. The effect is placed at this mob's position
        // with deathRotation, and then its height is forced to y = -6.1.
        if (deathReplacement.Length != 0 && !grav)
        {
            effectToReplace = MainSettingsController.registry.Randomize(0, deathReplacement.Length - 1);
            UnityEngine.GameObject mobDeathEff = Instantiate(deathReplacement[effectToReplace].deathEffect, transform.position, deathRotation) as UnityEngine.GameObject;
            UnityEngine.Vector3 effectPosition = mobDeathEff.transform.position;
            effectPosition.y = -6.1f;
            mobDeathEff.transform.position = effectPosition;
            // When animationPresence is false, the death animation step below is skipped.
            respEffect = deathReplacement[effectToReplace].animationPresence;
            // Instant removal hides the renderers and overwrites the public timers. The collider
            // goes after 0.005 s, and restTime 0 destroys the object right after the collider is
            // set up.
            if (deathReplacement[effectToReplace].momentalDestroyEnabled)
            {
                if (animation)
                    animation.Stop();
                foreach (UnityEngine.Renderer renderVisib in deathReplacement[effectToReplace].renderers)
                {
                    renderVisib.enabled = false;
                }
                destroyColliderTimer = 0.005f;
                restTime = 0;
                // Additive parts are used only in standard mode. One random set is spawned. Each
                // part gets the set's material if it has a Renderer, is scaled by
                // scaleCoefficient, and is moved to y = -6.1.
                if (additiveParts.Length != 0 && (!mainSettingsControllerScr || mainSettingsControllerScr.modeOfEffects == ModeOfEffects.standart))
                {
                    int numberOfModelParts = MainSettingsController.registry.Randomize(0, additiveParts.Length - 1);
                    foreach (UnityEngine.GameObject numbOfPartModel in additiveParts[numberOfModelParts].objects)
                    {
                        UnityEngine.GameObject howToDestroyCreatureBornParts = Instantiate(numbOfPartModel, transform.position, deathRotation) as UnityEngine.GameObject;
                        UnityEngine.Renderer destroyCreatureBornParts = howToDestroyCreatureBornParts.GetComponent(typeof(UnityEngine.Renderer)) as UnityEngine.Renderer;
                        if (destroyCreatureBornParts != null)
                            destroyCreatureBornParts.material = additiveParts[numberOfModelParts].material;
                        howToDestroyCreatureBornParts.transform.localScale = howToDestroyCreatureBornParts.transform.localScale * additiveParts[numberOfModelParts].scaleCoefficient;
                        UnityEngine.Vector3 partPosition = howToDestroyCreatureBornParts.transform.position;
                        partPosition.y = -6.1f;
                        howToDestroyCreatureBornParts.transform.position = partPosition;
                    }
                }
            }
            else if (deathSound)
            {
                // The sound plays on a separate new object, so destroying the mob does not cut it
                // off. The time in the name keeps these objects distinguishable. The pitch is
                // randomised between minPitchCoef and maxPitchCoef.
                UnityEngine.GameObject deathAudio = new UnityEngine.GameObject("DeathAudio_" + UnityEngine.Time.time);
                UnityEngine.AudioSource sourceDeath = deathAudio.AddComponent(typeof(UnityEngine.AudioSource)) as UnityEngine.AudioSource;
                sourceDeath.clip = deathSound;
                deathAudio.transform.position = transform.position;
                deathAudio.transform.rotation = transform.rotation;
                PitchSettings pitchSettings = new PitchSettings(PitchChangeMode.SetRandomize, 0, minPitchCoef, maxPitchCoef);
                soundClass soundDeath = new soundClass(sourceDeath, -1, 0, false, false, 0, pitchSettings, UnityEngine.AudioRolloffMode.Logarithmic, true);
                castSound.StartCoroutine(castSound.Play(soundDeath));
            }
        }
        if (Guns != null)
            for (int pn = 0; pn < Guns.Length; pn++)
                Guns[pn].enabled = false;
        UnityEngine.Collider colSComponent = gameObject.GetComponent(typeof(UnityEngine.Collider)) as UnityEngine.Collider;
        if (colSComponent)
        {
            // The collider becomes a trigger at once so nothing collides with it during the delay.
            // It is then removed after destroyColliderTimer.
            colSComponent.isTrigger = true;
            Destroy(colSComponent, destroyColliderTimer);
        }
        //HP Features
        if (showHP)
            SetHPBarVision(false);
        // A restTime of 0 destroys the mob at once, skipping both the animation and the sinking.
        if (restTime == 0)
        {
            Destroy(gameObject);
            yield break;
        }
        //если анимация присутствует и есть параметры воспроизведения анимации
        if (deathReplacement.Length != 0 && respEffect && deathReplacement[effectToReplace].deathAnimation.animation && deathReplacement[effectToReplace].deathAnimation.animationClipNames.Length != 0)
        {
            UnityEngine.Animation deathAnimation = deathReplacement[effectToReplace].deathAnimation.animation;
            string[] clipNames = deathReplacement[effectToReplace].deathAnimation.animationClipNames;
            // Starting above zero means the wait below is never zero.
            float maxTimeChecker = 0.001f;
            float FuncTimeSet;
            for (int aic = 0; aic < clipNames.Length; aic++)
            {
                //если параметры воспроизведения анимации существуют, то входим благодаря такой проверке
                if (deathAnimation[clipNames[aic]])
                {
                    deathAnimation[clipNames[aic]].layer = 10;
                    deathAnimation[clipNames[aic]].wrapMode = UnityEngine.WrapMode.Default;
                    deathAnimation[clipNames[aic]].speed = deathAnimationSpeedCoeff;
                    deathAnimation.Play(clipNames[aic]);
                    //играем анимацию на объекте
                    if (deathAnimation[clipNames[aic]].speed < 0.2f)
                    {
                        //чтобы не было слишком малой скорости
                        deathAnimation[clipNames[aic]].speed = 0.2f;
                    }
                    // The clamp above runs before this line, so the duration uses the clamped
                    // speed. This also covers a speed of zero or below. Example: a clip length of
                    // 2 s with coefficient 0.1 is clamped to speed 0.2, which gives a 10 s wait.
                    // The longest clip decides the wait.
                    FuncTimeSet = deathAnimation[clipNames[aic]].length / deathAnimation[clipNames[aic]].speed;
                    if (FuncTimeSet > maxTimeChecker)
                        maxTimeChecker = FuncTimeSet;
                    //найти самую большю анимацию по времени
                }
            }
            yield return new UnityEngine.WaitForSeconds(maxTimeChecker);
            //ожидание окончания анимации
            deathAnimation.Stop();
            //остановка анимации на теле объекта
            yield return new UnityEngine.WaitForSeconds(restTime);
            //ожидание дополнительного покоя
        }
        //выполнение при заглублении моба в пол
        while (true)
        {
            yield return null;
            // Sinks at stepToUnderground units per second. Example: mobHeight 2 destroys the mob
            // once y is at or below -7.65987. Starting at y 0 with step 1, that takes about 7.7 s.
            float yShift = transform.position.y - stepToUnderground * UnityEngine.Time.deltaTime;
            transform.position = new UnityEngine.Vector3(transform.position.x, yShift, transform.position.z);
            if (!(transform.position.y > -5.65987f - mobHeight))
            {
                Destroy(gameObject);
                break;
            }
        }
    }

    //show hp
    public virtual void SetHPBarVision(bool turnSet)
    {
        visualiseHP = turnSet;
    }

    public virtual void OnGUI()
    {
        // Only the main object draws a bar.
        if (showHP && visualiseHP && shiftFromTransform != null && textureHP != null && !lifeControl)
        {
            UnityEngine.Vector3 screenPos = cam.WorldToScreenPoint(shiftFromTransform.position + shiftVisualisationHP);
            // GUI y runs top-down while screen y runs bottom-up, hence pixelHeight - screenPos.y.
            // The bar is centred on the point by subtracting half its width and height. The
            // group's width of HPWidth clips the full-width texture, so only the remaining health
            // shows. For example, pixelsWidthHP 100 and HPWidth 40 leave 40 px visible.
            UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(screenPos.x - pixelsWidthHP / 2f + shiftOnScreenHP.x, cam.pixelHeight - screenPos.y - pixelsHeightHP / 2f + shiftOnScreenHP.y, HPWidth, UnityEngine.Screen.height));
            //здесь можно изменять положение полоски HP на сцене
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, pixelsWidthHP, pixelsHeightHP), textureHP, UnityEngine.ScaleMode.ScaleAndCrop, true, 0);
            UnityEngine.GUI.EndGroup();
        }
    }
}
