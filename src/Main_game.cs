/*
 * Runs one round of a tapping game: freddos are fired up from below at random prices, and coins
 * and hourglasses drop in. Clicking a freddo spends money, clicking a coin adds money, and
 * clicking an hourglass adds ten seconds. StartGame waits for the intro, then starts Timer and
 * three coroutines (freddo spawner, item spawner, event manager) that each restart themselves only
 * while gamePhase is "playing". EventManager sets gamePhase to "event" to halt them during a gold
 * rush or frenzy, and that event restarts them through StartPlayingLogic when it ends. FixedUpdate
 * destroys objects that leave the screen, and GameOver ends the round when time or money runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Main_game : MonoBehaviour {

    // Asset references
    public GameObject freddoPrefab;
    public GameObject coinPrefab;
    public GameObject hourGlassPrefab;
    public GameObject appearingTextPrefab;
    public Camera mainCamera;
    public Text moneyText;
    public Text freddoCountText;
    public Text timeText;
    public Text totalFreddoText;
    public Text averagePriceText;
    public GameObject gameOverPanel;
    public Animation backgroundTransition;

    // Script references
    public Sound_player soundPlayerScript;
    public Animation_control animationScript;
    public Gameplay_menu_control gameplayMenuScript;

    public ParticleSystem bgParticles;

    public bool gamePaused = false;
    public bool gameOver = false;

    // Lists
    private ArrayList freddoPrices = new ArrayList() { 0.1f, 0.17f, 0.25f, 0.29f, 0.33f, 0.38f, 0.5f };
    /// <summary>
    /// Every spawned freddo, coin and hourglass. FixedUpdate walks this list backwards so that
    /// RemoveAt does not skip the following element, and it destroys objects that fall below y =
    /// -19.
    /// </summary>
    private ArrayList activeObjects = new ArrayList();
    /// <summary>
    /// Popups from ShowPopupText, destroyed once their animation stops playing.
    /// </summary>
    private ArrayList activeAppearingText = new ArrayList();
    /// <summary>
    /// Price of each freddo clicked, averaged in GameOver.
    /// </summary>
    private ArrayList hitFreddoPrices = new ArrayList();

    // Score data
    private int freddoCount = 0;
    /// <summary>
    /// Starting cash. A clicked freddo subtracts its price and a clicked coin adds its value;
    /// reaching zero or less ends the round.
    /// </summary>
    private float myMoney = 10f;
    private float totalSpend = 0;
    
    // Gameplay controls
    private float minWaitBetweenItem = 1.0f;
    private float maxWaitBetweenItem = 6.0f;
    /// <summary>
    /// Seconds to wait before the next drop. Zero means a new wait must be picked.
    /// </summary>
    private float dropNextCoinIn = 0;
    /// <summary>
    /// Increased by Time.deltaTime once per frame in ItemRepeatSpawner.
    /// </summary>
    private float timeSinceLastCoin = 0;

    /// <summary>
    /// Percent threshold for a £1 freddo, compared with &lt;= against Random.Range(0, 100), so 18
    /// gives 19 in 100. Timer raises it to 30 and then to 35.
    /// </summary>
    private int chanceOfPound = 18;

    /// <summary>
    /// Percent threshold for dropping an hourglass in place of a coin, compared with &lt;= against
    /// Random.Range(0, 100) in the same way, so 14 gives a 15 in 100 chance.
    /// </summary>
    private int chanceOfHourGlass = 14;

    private int secondsSinceLastTimeWarning = 0;
    private bool timeWarningShown = false;

    private int secondsSinceLastMoneyWarning = 0;
    private bool moneyWarningShown = false;

    /// <summary>
    /// Seconds a warning's condition must have lapsed before the same warning can show again.
    /// </summary>
    private int waitBetweenWarnings = 3;

    /// <summary>
    /// Last x used by FireObject, kept apart from lastDroppedPosition so that freddos are spaced
    /// only against other freddos and dropped items only against other drops.
    /// </summary>
    private float lastFiredPosition = 0;
    private float lastDroppedPosition = 0;

    /// <summary>
    /// Seconds between regular freddos. Timer lowers it step by step from 1 to 0.46.
    /// </summary>
    private float waitBetweenFire = 1;

    // Timer
    private int timeRemaining = 70;
    /// <summary>
    /// Seconds played so far. Unlike timeRemaining it never gains from hourglasses, so it drives
    /// the difficulty steps.
    /// </summary>
    private int totalTime = 0;

    // Gold mode
    private float minTimeForGoldRush = 15f;
    private float maxTimeForGoldRush = 30f;
    /// <summary>
    /// Counted down by 1 on each EventManager tick, which comes about once a second.
    /// </summary>
    private float timeUntilNextGoldRush;
    /// <summary>
    /// Lets the gold rush run only once per round.
    /// </summary>
    private bool goldRushShown = false;

    // Freddo frenzy
    private float minTimeForFrenzy = 7f;
    private float maxTimeForFrenzy = 15f;
    private float timeUntilNextFrenzy;

    /// <summary>
    /// The self-restarting coroutines restart only while this is "playing". "event" halts them
    /// during an event, and "gameover" also makes Timer stop.
    /// </summary>
    private String gamePhase = "starting";

    /// <summary>
    /// When true, StartGame spends 2.6 seconds on the intro text before play begins.
    /// </summary>
    private bool runAreYouReady = true;

    private void Start() {
        StartCoroutine(StartGame());
    }

    private void Update() {
        // Clicks are ignored while paused or after the round ends.
        if ((Input.GetMouseButtonDown(0)) && (!gamePaused) && (!gameOver)) {
            ShootFreddo();
        }
    }

    IEnumerator StartGame() {

        if (runAreYouReady) {
            yield return new WaitForSeconds(0.3f);

            StartCoroutine(animationScript.StartGameText());

            yield return new WaitForSeconds(2.3f);
        }

        backgroundTransition.Play("Background rotate colours");

        timeUntilNextGoldRush = UnityEngine.Random.Range(minTimeForGoldRush, maxTimeForGoldRush);
        timeUntilNextFrenzy = UnityEngine.Random.Range(minTimeForFrenzy, maxTimeForFrenzy);

        // The spawners check gamePhase only after their first wait, so setting "playing" below in
        // the same frame is still in time for them to continue.
        StartPlayingLogic();
        StartCoroutine(Timer());
        UpdateMoneyText();
        UpdateFreddoCountText();
        UpdateTimerText();

        gamePhase = "playing";

        bgParticles.Play();
    }

    private void StartPlayingLogic() {
        StartCoroutine(FreddoRepeatSpawner());
        StartCoroutine(ItemRepeatSpawner());
        StartCoroutine(EventManager());
    }

    void FixedUpdate() {

        // Check each freddo, and if off screen then delete it
        for (int i = activeObjects.Count - 1; i >= 0; i--) {
            // Get the GameObject and it's Transform
            GameObject element = (GameObject)activeObjects[i];
            Transform thisTransform = element.GetComponent<Transform>();

            // If it's off-screen then delete it
            if (thisTransform.position.y < -19) {
                // Removed from the list before it is destroyed, so the list never holds a
                // destroyed object.
                activeObjects.RemoveAt(i);
                Destroy(element);
            }
        }

        // Check if any appearing text has vanished then delete it
        for (int i = activeAppearingText.Count - 1; i >= 0; i--) {
            // Get the GameObject and it's Animation
            GameObject element = (GameObject)activeAppearingText[i];
            Animation objectAnimater = element.GetComponentInChildren<Animation>();

            // Check if the animation has finished
            if (!objectAnimater.IsPlaying("Appearing text")) {
                activeAppearingText.RemoveAt(i);
                Destroy(element);
            }
        }

        // Extra Money control. If Money less than 1, show the warning.
        if (myMoney < 1) {
            // The counter is reset on every fixed step while money stays under 1, so after the
            // first warning it stays at 0. Example: money dips below 1 and the warning shows;
            // money recovers for 5 seconds, the counter reaches 5, then money dips again and the
            // warning repeats.
            if ((secondsSinceLastMoneyWarning > waitBetweenWarnings) || (moneyWarningShown == false)) {
                animationScript.LowMoneyWarning();
                moneyWarningShown = true;
            }
            secondsSinceLastMoneyWarning = 0;
        }

        // Extra Time control. If time is below 10 then show the warning.
        if ((timeRemaining < 10) && (gameOver == false)) {
            // Same rule as the money warning, but this check stops once the round is over.
            if ((secondsSinceLastTimeWarning > waitBetweenWarnings) || (timeWarningShown == false)) {
                animationScript.LowTimeWarning();
                timeWarningShown = true;
            }
            secondsSinceLastTimeWarning = 0;
        }
    }

    /// <summary>
    /// Fires one freddo, then restarts itself after waitBetweenFire. The wait is read fresh each
    /// time, so a change made by Timer applies to the next gap.
    /// </summary>
    IEnumerator FreddoRepeatSpawner() {
        SpawnFreddo();
        yield return new WaitForSeconds(waitBetweenFire);
        if ((gameOver == false) && (gamePhase == "playing")) {
            StartCoroutine(FreddoRepeatSpawner());
        }
    }

    // Drop a coin, or now and then an hourglass, with a random wait in between
    IEnumerator ItemRepeatSpawner() {

        // This coroutine restarts itself after yield return null, so it runs once per frame and
        // this sum tracks real elapsed time.
        timeSinceLastCoin += Time.deltaTime;

        // Zero means no wait has been chosen yet. A fresh wait of 1 to 6 seconds is picked after
        // each dropped item.
        if (dropNextCoinIn == 0) {
            dropNextCoinIn = UnityEngine.Random.Range(minWaitBetweenItem, maxWaitBetweenItem);
        }

        if (timeSinceLastCoin >= dropNextCoinIn) {
            dropNextCoinIn = 0;
            timeSinceLastCoin = 0;
            // Range(0, 100) returns 0 to 99, so <= 14 picks the hourglass in 15 of 100 drops.
            if (UnityEngine.Random.Range(0, 100) <= chanceOfHourGlass) {
                GameObject hourGlassObject = Instantiate(hourGlassPrefab);
                DropObject(hourGlassObject);
                activeObjects.Add(hourGlassObject);
            } else {
                SpawnCoin();
            }

            // The sound plays for both kinds of drop.
            soundPlayerScript.Play_CashAppear();
        }

        // The repeat has to be delayed or else it will call itself in the same update and the wait will be negated.
        yield return null;
        if ((gameOver == false) && (gamePhase == "playing")) {
            StartCoroutine(ItemRepeatSpawner());
        }
    }

    IEnumerator Timer() {
        // Each tick waits one second and then restarts itself, so timeRemaining falls by one per
        // second while hourglasses add to it.
        yield return new WaitForSeconds(1);

        timeRemaining--;
        totalTime++;
        // The warnings' counters are reset in FixedUpdate while their conditions hold, so they
        // count the seconds since each condition last held.
        secondsSinceLastMoneyWarning++;
        secondsSinceLastTimeWarning++;

        UpdateTimerText();


        // Difficulty steps apply only at these exact seconds. For example, from second 35 freddos
        // fire every 0.53 seconds and 31 in 100 of them cost £1.
        if (totalTime == 10) {
            waitBetweenFire = 0.7f;
        } else if (totalTime == 20) {
            waitBetweenFire = 0.6f;
        } else if (totalTime == 35) {
            waitBetweenFire = 0.53f;
            chanceOfPound = 30;
        } else if (totalTime == 50) {
            waitBetweenFire = 0.46f;
            chanceOfPound = 35;
        } 
        
        // Timer does not check for "event", so time keeps running through gold rushes and
        // frenzies.
        if ((timeRemaining <= 0) || (gamePhase == "gameover")) {
            GameOver("Out of time!");
        } else {
            StartCoroutine(Timer());
        }
    }

    IEnumerator EventManager() {

        yield return new WaitForSeconds(1);

        if (gameOver) {
            yield break;
        }

        // GOLD RUSH....

        if (timeUntilNextGoldRush > 0) {
            // The gold rush fires on the first tick after the countdown reaches zero, but only if
            // more than 15 seconds remain. Until then it is re-checked every tick, so an hourglass
            // that lifts time above 15 can still let it fire.
            timeUntilNextGoldRush -= 1;
        } else if ((timeUntilNextGoldRush <= 0) && (timeRemaining > 15) && (goldRushShown == false)) {
            // Setting "event" here also skips the frenzy check below and stops this manager from
            // restarting. GoldRushEvent restarts it later.
            gamePhase = "event";
            StartCoroutine(GoldRushEvent());
            goldRushShown = true;
        }

        // FREDDO FRENZY....

        if (gamePhase != "event") {

            if (timeUntilNextFrenzy > 0) {
                timeUntilNextFrenzy -= 1;
            } else if ((timeUntilNextFrenzy <= 0) && (timeRemaining > 5)) {
                // A frenzy needs more than 5 seconds left, and the countdown to the next one, 7 to
                // 15 seconds, is drawn now.
                timeUntilNextFrenzy = UnityEngine.Random.Range(minTimeForFrenzy, maxTimeForFrenzy);
                gamePhase = "event";
                StartCoroutine(FrenzyEvent());
            }
        }

        // Not restarted while an event runs, because the event's StartPlayingLogic call starts a
        // fresh manager.
        if ((gameOver == false) && (gamePhase == "playing")) {
            StartCoroutine(EventManager());
        }
    }


    IEnumerator GoldRushEvent() {

        yield return new WaitForSeconds(0.8f);

        soundPlayerScript.Play_FanFare();
        animationScript.SlideGoldRushText();

        if (gameOver) {
            yield break;
        }

        yield return new WaitForSeconds(0.5f);

        soundPlayerScript.StartJackpot();

        // Twenty coins 0.12 seconds apart take about 2.4 seconds. After each coin the game-over
        // check stops the jackpot sound if the round has ended.
        int coinsToDrop = 20;
        while (coinsToDrop > 0) {
            coinsToDrop -= 1;
            SpawnCoin();
            yield return new WaitForSeconds(0.12f);

            if (gameOver) {
                soundPlayerScript.StopJackpot();
                yield break;
            }
        }

        // Gives the last coins time to fall before normal spawning resumes.
        yield return new WaitForSeconds(1.8f);
        soundPlayerScript.StopJackpot();

        if (gameOver) {
            yield break;
        }

        // Restarts the spawners, then sets "playing" in the same frame so that their first checks
        // pass.
        StartPlayingLogic();
        gamePhase = "playing";
    }

    IEnumerator FrenzyEvent() {

        // Every freddo in one frenzy shares the price, count, torque and force chosen here: 10p or
        // 25p, and three or four freddos.
        int chanceForFreddoValue = UnityEngine.Random.Range(0, 2);
        float chosenPrice = (chanceForFreddoValue == 0) ? 0.1f : 0.25f;      // 2-sided chance

        int chanceForFreddoCount = UnityEngine.Random.Range(0, 2);
        int totalToFire = (chanceForFreddoCount == 0) ? 3 : 4;      // 2-sided chance
        int freddosFired = 0;

        float[] freddoThrees = {-1.8f, 0, 1.8f };
        float[] freddoFours = {-2f, -0.67f, 0.67f, 2f };
        // Fixed, evenly spaced x positions indexed by freddosFired - 1, so the freddos fan out
        // without FireObject's random spacing.
        float[] freddoXPositions = (chanceForFreddoCount == 0) ? freddoThrees : freddoFours;

        float fireForce = 190f;

        int chanceForTorque = UnityEngine.Random.Range(0, 3);
        float torqueForce = (chanceForTorque == 0) ? -2 : (chanceForTorque == 1) ? 0 : 2;       // 3-sided chance

        int chanceForSequence = UnityEngine.Random.Range(0, 2);
        // When true, the freddos fire one at a time 0.25 seconds apart, each with a croak.
        // Otherwise there is one croak and all of them fire in the same frame.
        bool runSequence = (chanceForSequence == 1);

        yield return new WaitForSeconds(0.6f);

        if (gameOver) {
            yield break;
        }

        if (runSequence == false) {
            soundPlayerScript.Play_Croak();
        }

        while (freddosFired < totalToFire) {
            freddosFired++;

            GameObject newFreddo = Instantiate(freddoPrefab);
            TextMesh priceText = newFreddo.GetComponentInChildren<TextMesh>();
            priceText.text = translatePriceToString(chosenPrice);
            Freddo_script freddoScript = newFreddo.GetComponent<Freddo_script>();
            freddoScript.price = chosenPrice;

            Rigidbody2D body = newFreddo.GetComponent<Rigidbody2D>();

            Transform trans = newFreddo.GetComponent<Transform>();
            trans.position = new Vector2(freddoXPositions[freddosFired - 1], trans.position.y);

            // Every freddo gets the same upward impulse, so they rise together.
            body.AddForce(new Vector2(0, fireForce), ForceMode2D.Impulse);
            body.AddTorque(torqueForce , ForceMode2D.Impulse);

            activeObjects.Add(newFreddo);

            if (runSequence) {
                soundPlayerScript.Play_Croak();

                yield return new WaitForSeconds(0.25f);

                if (gameOver) {
                    yield break;
                }
            } 
        }

        yield return new WaitForSeconds(0.7f);

        if (gameOver) {
            yield break;
        }

        StartPlayingLogic();
        gamePhase = "playing";
    }

    private void SpawnFreddo() {

        GameObject freddoObject = Instantiate(freddoPrefab);

        // Uniform pick among the seven prices. Range(int, int) excludes the upper bound, so every
        // index can be drawn and none falls outside the list.
        float chosenPrice = (float) freddoPrices[UnityEngine.Random.Range(0, freddoPrices.Count)];

        int chanceOfNote = UnityEngine.Random.Range(0, 100);

        // Overrides the pick: with chanceOfPound at 18, the values 0 to 18 make the price £1.
        if (chanceOfNote <= chanceOfPound) {
            chosenPrice = 1;
        }

        TextMesh priceText = freddoObject.GetComponentInChildren<TextMesh>();
        priceText.text = translatePriceToString(chosenPrice);
        Freddo_script freddoScript = freddoObject.GetComponent<Freddo_script>();
        freddoScript.price = chosenPrice;

        FireObject(freddoObject, 10);

        activeObjects.Add(freddoObject);

        // The exact comparison works because both sides come from the same 0.1f literal.
        if (chosenPrice == 0.1f) {
            soundPlayerScript.Play_Croak();
        }
    }

    /// <summary>
    /// Formats a price by slicing its ToString text. 0.1 gives "0.1", which is padded to "0.10",
    /// and characters 2 and 3 give "10p"; 0.25 gives "25p". For 1 or more only the first character
    /// is kept, so 1 gives "£1".
    /// </summary>
    private String translatePriceToString(float chosenPrice) {
        String priceDisplayed = String.Empty;

        if (chosenPrice < 1) {
            String pennyString = chosenPrice.ToString();
            if (pennyString.Length == 3) {
                pennyString += "0";
            }
            priceDisplayed = pennyString.Substring(2, 2) + 'p';
        } else {
            priceDisplayed = '£' + chosenPrice.ToString().Substring(0, 1);
        }

        return priceDisplayed;
    }

    private void SpawnCoin() {
        GameObject coinObject = Instantiate(coinPrefab);
        DropObject(coinObject);

        activeObjects.Add(coinObject);
    }

    /// <summary>
    /// Places an item at a random x between -2 and 2, at least 0.2 away from the previous drop, and
    /// gives it a random spin. Unlike FireObject it adds no upward force. The loop retries until
    /// the gap holds: after a drop at 1.0, a draw of 1.1 is rejected and 0.7 is accepted.
    /// </summary>
    private void DropObject(GameObject obj) {

        Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
        Transform trans = obj.GetComponent<Transform>();

        bool goodPositionFound = false;
        float xAxis = 0;
        while (goodPositionFound == false) {
            xAxis = UnityEngine.Random.Range(-2f, 2f);

            // Check the last fired position versus the new position, this is to stop freddos firing on top of each other.
            if ((xAxis <= lastDroppedPosition - 0.2f) || (xAxis >= (lastDroppedPosition + 0.2f))) {
                goodPositionFound = true;
            }
        }

        lastDroppedPosition = xAxis;

        trans.position = new Vector2(xAxis, trans.position.y);

        float torqueForce = UnityEngine.Random.Range(-2f, 2f);
        body.AddTorque(torqueForce, ForceMode2D.Impulse);
    }

    private void FireObject(GameObject obj, float torqueRange) {

        Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
        Transform trans = obj.GetComponent<Transform>();

        bool goodPositionFound = false;
        float xAxis = 0;
        while (goodPositionFound == false) {
            xAxis = UnityEngine.Random.Range(-2f, 2f);

            // Check the last fired position versus the new position, this is to stop freddos firing on top of each other.
            if ((xAxis <= lastFiredPosition - 0.2f) || (xAxis >= (lastFiredPosition + 0.2f))) {
                goodPositionFound = true;
            }
        }

        lastFiredPosition = xAxis;

        trans.position = new Vector2(xAxis, trans.position.y);
        
        // The int overload excludes the upper bound, so the impulse is between 160 and 219.
        float fireForce = UnityEngine.Random.Range(160, 220);
        body.AddForce(new Vector2(0, fireForce), ForceMode2D.Impulse);

        float torqueForce = UnityEngine.Random.Range(-torqueRange, torqueRange);       // randomise the torque between -10 to 10
        body.AddTorque(torqueForce, ForceMode2D.Impulse);
    }

    private void ShootFreddo() {

        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        // Changed because multiple raycasting was hiting it twice
        RaycastHit2D[] hitsToCheck = { Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity) };
        foreach (RaycastHit2D hit2D in hitsToCheck) {
            // RaycastHit2D converts to true only when something was hit, so the tag is read only
            // on a real hit.
            if ((hit2D) && (hit2D.collider.tag == "Freddo")) {
                soundPlayerScript.Play_FreddoPop();

                GameObject hitObject = hit2D.collider.gameObject;

                ParticleSystem particles = hitObject.GetComponent<ParticleSystem>();
                particles.Play();

                hitObject.GetComponent<SpriteRenderer>().enabled = false;
                hitObject.GetComponentInChildren<TextMesh>().fontSize = 0;
                // Retagging stops a second click from counting the same freddo while its particles
                // play. The object stays in activeObjects until it leaves the screen.
                hitObject.tag = "Inactive";

                float freddoPrice = hitObject.GetComponent<Freddo_script>().price;

                myMoney -= freddoPrice;
                totalSpend += freddoPrice;
                // Rounding to two places keeps repeated float subtractions on whole pence: for
                // example, 10 - 0.17 - 0.33 is stored as 9.5.
                myMoney = (float) Math.Round(myMoney, 2);
                freddoCount++;

                animationScript.BounceFreddoText();

                ShowPopupText(hitObject, "-" + translatePriceToString(freddoPrice), false);
                hitFreddoPrices.Add(freddoPrice);

                UpdateFreddoCountText();
                UpdateMoneyText();

                // A balance of exactly zero also counts as out of cash.
                if (myMoney <= 0) {
                    GameOver("Out of cash!");
                }
            } else if ((hit2D) && (hit2D.collider.tag == "Coin")) {
                soundPlayerScript.Play_CashPop();

                GameObject hitObject = hit2D.collider.gameObject;
                hitObject.tag = "Inactive";

                ParticleSystem particles = hitObject.GetComponent<ParticleSystem>();
                particles.Play();

                hitObject.GetComponent<SpriteRenderer>().enabled = false;                
                hitObject.GetComponentInChildren<TrailRenderer>().enabled = false;
                // Stops the second ParticleSystem in the results of this lookup.
                hitObject.GetComponentsInChildren<ParticleSystem>()[1].Stop();

                Coin_script coinScript = hitObject.GetComponent<Coin_script>();

                ShowPopupText(hitObject, coinScript.coinTextValue, true);

                // The coin's value and its popup label are read separately from Coin_script.
                myMoney += coinScript.coinValue;

                animationScript.BounceMoneyText();

                UpdateMoneyText();

            } else if ((hit2D) && (hit2D.collider.tag == "Hourglass")) {
                soundPlayerScript.Play_HourGlassPop();

                GameObject hitObject = hit2D.collider.gameObject;
                hitObject.tag = "Inactive";

                ParticleSystem particles = hitObject.GetComponent<ParticleSystem>();
                particles.Play();

                hitObject.GetComponent<SpriteRenderer>().enabled = false;
                hitObject.GetComponentInChildren<TrailRenderer>().enabled = false;

                ShowPopupText(hitObject, "+10s", false);

                // Each hourglass adds ten seconds, and timeRemaining has no upper limit.
                timeRemaining += 10;
                UpdateTimerText();
            } 
        }
    }

    private void GameOver(String reason) {
        if (gameOver) {
            // prevents multiple game overs from firing
            return;
        }

        // "gameover" stops each self-restarting coroutine at its next check, and Timer stops as
        // well.
        gamePhase = "gameover";
        gameOver = true;

        float totalPrice = 0;

        foreach (float freddoPrice in hitFreddoPrices) {
            totalPrice += freddoPrice;
        }

        // Mean price of the freddos clicked; for example, 10p and 25p give 0.175.
        float averagePrice = totalPrice / (hitFreddoPrices.Count);

        // Passes the score data and the reason text to the menu script's GameOver coroutine.
        StartCoroutine(gameplayMenuScript.GameOver(freddoCount, averagePrice, reason, totalSpend));
    }

    private void ShowPopupText(GameObject parent, String text, bool goldText) {
        Transform trans = parent.GetComponent<Transform>();

        GameObject appearingTextObject = Instantiate(appearingTextPrefab);
        Transform thisAppearTransform = appearingTextObject.GetComponent<Transform>();
        thisAppearTransform.position = new Vector3(trans.position.x, trans.position.y, -1);

        // If this is a money rating then colour it gold.
        if (goldText) {
            TextMesh textMesh = appearingTextObject.GetComponentInChildren<TextMesh>();
            textMesh.color = new Color32(255, 203, 68, 255);
        }

        appearingTextObject.GetComponentInChildren<TextMesh>().text = text;
        appearingTextObject.GetComponentInChildren<Animation>().Play("Appearing text");

        // Tracked so FixedUpdate can destroy the popup once its animation ends.
        activeAppearingText.Add(appearingTextObject);
    }

    // Update the money UI
    private void UpdateMoneyText() {
        // The format "0.#0" shows two decimals here, so 9.5 is displayed as £9.50.
        moneyText.text = '£' + myMoney.ToString("0.#0");
    }

    // Update the freddoCount UI
    private void UpdateFreddoCountText() {
        freddoCountText.text = freddoCount.ToString();
    }

    private void UpdateTimerText() {
        timeText.text = timeRemaining.ToString();

        // Replays the bounce on every update: once a second and again for each hourglass.
        timeText.GetComponent<Animation>().Play("Time bounce");
    }
}
