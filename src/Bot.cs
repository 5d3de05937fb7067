/*
 * Drives one computer-controlled character by filling the public inputH, inputV, dash, smashDown,
 * smashUp and ultra fields from the game state. The constructor derives difficulty percentages
 * from the level and builds a tree of TreeNode objects. Each frame, Update caches the ball,
 * character, partner and enemy positions, clears the one-frame button flags and evaluates the tree
 * from its root. The public decision methods return BtNode.SUCCESS or BtNode.FAIL and share the
 * cached positions, the smash state and the direction and smash timers. Rolls use Random.Range(0,
 * 100), an integer from 0 to 99, so a chance of 100 or more always passes.
 */
using UnityEngine;


public class Bot
{
    /// <summary>
    /// These are the values for role in two-character teams. NONE means no role has been picked
    /// yet, which is the only case where SetDir2 rolls one at random.
    /// </summary>
    public const int NONE = 0;
    public const int ATTACKER = 1;
    public const int DEFENDER = -1;

    private TreeNode root;
    private Gameplay game;
    private Team team;
    private Team enemyTeam;
    private Character chara;
    private Character partner;
    private Character enemy;
    /// <summary>
    /// Update refreshes these every frame. SetDir and PredictBall can overwrite ballPos and charPos
    /// for the rest of that frame.
    /// </summary>
    private Vector2 ballPos;
    private Vector2 ballVelo;
    private Vector2 enemyPos;
    private Vector2 charPos;
    private Vector2 partnerPos;
    private Vector2 enemyGoalPos;
    private int enemyTeamHp;
    private int role;
    private int level;
    /// <summary>
    /// This is where the id 7 ultra was last triggered. Ultra fires it again only after the
    /// character moves more than 6 units vertically from this point.
    /// </summary>
    private Vector2 yayukBookwallPos;
    /// <summary>
    /// This is the cooldown in seconds for the id 9 branch of Ultra. It is set to 2 on use and
    /// cleared when the enemy team's hp changes.
    /// </summary>
    private float donnaBlackholeDelay;
    private int donnaLastEnemyHp;
    /// <summary>
    /// These are the minimum seconds between successful direction decisions and smash presses,
    /// counted down by setDirCounter and smashCounter.
    /// </summary>
    private float setDirDelay = 0.1f;
    private float smashDelay = 0.1f;
    private bool robinDoppelIsCloser;

    /// <summary>
    /// These stick directions run from -1 to 1. Update does not clear them, so a direction holds
    /// until a decision method rewrites it.
    /// </summary>
    public int inputH;
    public int inputV;
    /// <summary>
    /// These are one-frame button pulses, reset at the start of every Update.
    /// </summary>
    public bool dash;
    public bool smashDown;
    public bool smashUp;
    public bool ultra;
    /// <summary>
    /// This records whether the bot's smash button is down, so PressSmash and UnpressSmash
    /// alternate.
    /// </summary>
    private bool isSmashHeld;
    private float setDirCounter;
    private float smashCounter;
    private float navigateChance;
    private float ultraChance;
    private float defense;
    private float reflex;

    public Bot(Gameplay _game, Character _char, int _level)
    {
        this.game = _game;
        this.chara = _char;
        this.level = _level;
        this.team = chara.team;
        this.enemyTeam = game.teams[team.id == 1 ? 1 : 0];
        this.enemyTeamHp = enemyTeam.hp;
        this.donnaLastEnemyHp = enemyTeamHp;
        this.enemyGoalPos = enemyTeam.goal.transform.position;

        // The percentages scale with level. Level 3 gives navigateChance 60, ultraChance 12 and
        // reflex 72. From level 5, reflex reaches 100 and reflex rolls always pass.
        navigateChance = level * 20;
        ultraChance = level * 4;
        reflex = 30 + level * 14;
        // With defense at 0, the reflex - defense and + defense terms in the movement helpers
        // reduce to reflex and the plain distance terms.
        defense =  0;

        Debug.Log("ID: " + chara.id + " | Defense: "+ defense + " | Reflex: " + reflex + " | Level: " + level);
        
        InitTree();
    }

    private void InitTree()
    {
        root = new TreeNode(this, TreeNode.SELECTOR, -1);
        TreeNode sequenceBallInRange = new TreeNode(this, TreeNode.SEQUENCE, -1);
        TreeNode sequenceUnpress = new TreeNode(this, TreeNode.SEQUENCE, -1);
        TreeNode actionBallInRange = new TreeNode(this, TreeNode.ACTION, ChangeDir.BALLINRANGE);
        TreeNode selectorSmash = new TreeNode(this, TreeNode.SELECTOR, -1);
        TreeNode actionPressSmash = new TreeNode(this, TreeNode.ACTION, ChangeDir.SMASH);
        TreeNode actionUnpressSmash = new TreeNode(this, TreeNode.ACTION, ChangeDir.UNSMASH);
        TreeNode sequenceMove = new TreeNode(this, TreeNode.SEQUENCE, -1);
        TreeNode actionSetDir = new TreeNode(this, TreeNode.ACTION, ChangeDir.SETDIR);
        TreeNode actionDash = new TreeNode(this, TreeNode.ACTION, ChangeDir.DASH);
        TreeNode actionUltra = new TreeNode(this, TreeNode.ACTION, ChangeDir.ULTRA);
        TreeNode actionNavigateSmash = new TreeNode(this, TreeNode.ACTION, ChangeDir.NAVIGATE);
        TreeNode selectorSetDir = new TreeNode(this, TreeNode.SELECTOR, -1);
        TreeNode actionSetDirMatch;

        if (team.players.Count == 1)
            actionSetDirMatch = new TreeNode(this, TreeNode.ACTION, ChangeDir.SETDIR); //1v1
        else
            actionSetDirMatch = new TreeNode(this, TreeNode.ACTION, ChangeDir.SETDIR2); //2v2

        // The root has three children in order: the in-range smash branch, the movement branch
        // (direction, then dash) and the ultra action.
        root.AddChild(sequenceBallInRange);
        root.AddChild(sequenceMove);
        root.AddChild(actionUltra);

        sequenceBallInRange.AddChild(actionBallInRange);
        sequenceBallInRange.AddChild(selectorSmash);

        selectorSmash.AddChild(actionPressSmash);
        selectorSmash.AddChild(sequenceUnpress);

        sequenceMove.AddChild(selectorSetDir);
        sequenceMove.AddChild(actionDash);

        sequenceUnpress.AddChild(actionUnpressSmash);
        sequenceUnpress.AddChild(actionNavigateSmash);

        selectorSetDir.AddChild(actionSetDir);
        selectorSetDir.AddChild(actionSetDirMatch);
    }

    public void Update()
    {
        // The partner is looked up once, as whichever of the two team characters is not this one.
        // The enemy is always the enemy team's first character.
        if (team.chars.Count == 2 && partner == null)
            partner = team.chars[team.chars.IndexOf(chara) == 0 ? 1 : 0];

        if (enemy == null)
            enemy = enemyTeam.chars[0];

        ballPos = game.ball.transform.position;
        enemyPos = enemy.transform.position;
        charPos = chara.transform.position;

        enemyTeamHp = enemyTeam.hp;
        // Only RING mode refreshes the enemy goal position each frame. Other modes keep the
        // constructor's value.
        if (game.mode == Gameplay.RING)
            enemyGoalPos = enemyTeam.goal.transform.position;

        if (partner != null)
            partnerPos = partner.transform.position;

        dash = false;
        smashDown = false;
        smashUp = false;
        ultra = false;
        robinDoppelIsCloser = false;

        // With an invisible ball, whenever its velocity has changed, the perceived position is
        // jittered on each axis by up to the previous frame's velocity. ballVelo is updated
        // afterwards so the comparison uses last frame's value.
        if (game.ball.isInvisiBall && ballVelo != game.ball.rb.velocity)
            ballPos += new Vector2(Random.Range(-ballVelo.x, ballVelo.x), Random.Range(-ballVelo.y, ballVelo.y));
        ballVelo = game.ball.rb.velocity;

        root.GetState();
    }

    public int IsBallInRange()
    {
        bool inRange = false;

        // During the id 3 ultra, the ball counts as in range anywhere ahead in the team direction
        // within 4 units vertically.
        if ((chara.id == 3 || chara.radenUltra == 3) && chara.isUltra)
        {
            inRange = Mathf.Abs(ballPos.y - charPos.y) < 4.0f
                    && (ballPos.x - charPos.x) * team.id > 0;
        }
        else if ((chara.id == 4 || chara.radenUltra == 4) && chara.doppelganger != null)
        {
            // When a doppelganger exists, either body reaching the ball counts.
            inRange = chara.isBallInRange || chara.doppelganger.isBallInRange;
        }
        else 
        {
            inRange = chara.isBallInRange;
                        
            // If the ball is ahead and approaching, a reflex roll allows predicting where it
            // crosses the character's x, with t as the time to get there. For team id 1, with the
            // character at x 0, the ball at x 5 and x velocity -10, t is 0.5. The ball counts as
            // in range when t is below smashActive and the crossing point lies within 3.5 units.
            if (team.id * ballVelo.x < 0 && (ballPos.x - charPos.x) * team.id > 0 && Random.Range(0, 100) < reflex)
            {
                float t = (charPos.x - ballPos.x) / ballVelo.x;

                if (t < chara.smashActive)
                {
                    float hitX = ballPos.x + ballVelo.x * t;
                    float hitY = ballPos.y + ballVelo.y * t;

                    if (Vector2.Distance(new Vector2(hitX, hitY), charPos) < 3.5f)
                    {
                        inRange = true;
                    }
                    
                }
            }
        }

        // Zeroing the stick stops steering while the ball is in range, until another decision
        // method rewrites it.
        if (inRange)
        {
            inputH = 0;
            inputV = 0;
        }


        return inRange ? BtNode.SUCCESS : BtNode.FAIL;
    }

    public int PressSmash()
    {
        //bisa press kapanpun walau lagi dash

        if (!isSmashHeld && Random.Range(0, 100) < reflex)
        {
            // The press waits for smashCounter to run out. The counter only ticks on frames where
            // the roll passes and the button is up, so at low reflex the real delay exceeds
            // smashDelay.
            if (smashCounter <= 0)
            {
                smashDown = true;
                isSmashHeld = true;
                smashCounter = smashDelay;
                return BtNode.SUCCESS;
            }

            smashCounter -= Time.deltaTime;
            return BtNode.FAIL;
        }

        return BtNode.FAIL;
    }

    public int UnpressSmash()
    {
        //bisa press kapanpun walau lagi dash
        if (isSmashHeld && Random.Range(0, 100) < reflex)
        {
            // A release requires an earlier press, so each release pairs with one press.
            smashUp = true;
            isSmashHeld = false;
            return BtNode.SUCCESS;
        }

        return BtNode.FAIL;
    }

    public int NavigateSmash()
    {
        // Steering happens with navigateChance percent. The method returns SUCCESS even when it
        // changes nothing.
        if (Random.Range(0, 100) < navigateChance)
        {
            // Near the enemy goal, it lines up within 2 units vertically before pushing forward;
            // CLASSIC skips this.
            if (Mathf.Abs(enemyGoalPos.x - charPos.x) < 8.0f && game.mode != Gameplay.CLASSIC)
            {
                float dy = enemyGoalPos.y - charPos.y;
                
                if (dy > 2)
                    inputV = 1;
                else if (dy < -2)
                    inputV = -1;
                else
                    inputH = team.id;
                
            }
            else if ((charPos.x - enemyPos.x) * team.id > 1.0f)
            {
                inputH = team.id;
            }
            else if (Mathf.Abs(enemyPos.x - charPos.x) < 12.0f)
            {
                // Within 12 units horizontally of the enemy, inputV takes the sign opposite to dy,
                // and the bot pushes forward once the gap is 8 units or more. At dy exactly 0, a
                // random -1, 0 or 1 is kept because no later branch matches.
                float dy = enemyPos.y - charPos.y;
                
                if (dy == 0)
                    inputV = Random.Range(-1, 2);

                if (dy > 0 && dy < 8)
                    inputV = -1;
                else if (dy < 0 && dy > -8)
                    inputV = 1;
                else if (dy >= 8 || dy <= -8)
                    inputH = team.id;
            }
        }
        
        return BtNode.SUCCESS;
    }

    public int SetDir()
    {
        //mimic action 1x setiap deteksi

        if (setDirCounter <= 0)
        {
            // The decision runs at most once per setDirDelay, with reflex percent. For an
            // invisible ball the chance is cut to 30% of that, so reflex 72 becomes 21.6.
            if (Random.Range(0, 100) < reflex * (game.ball.isInvisiBall ? 0.3f : 1.0f))
            {
                inputH = 0;
                inputV = 0;

                // During the id 4 ultra, if the doppelganger is nearer the ball, the rest of this
                // frame uses its position and the vertical input is inverted at the end.
                if (chara.id == 4 || chara.radenUltra == 4)
                {
                    if (chara.isUltra)
                    {
                        if (chara.doppelganger != null)
                        {
                            if (Vector2.Distance(chara.doppelganger.transform.position, ballPos) < Vector2.Distance(charPos, ballPos))
                            {
                                charPos = chara.doppelganger.transform.position;
                                robinDoppelIsCloser = true;
                            }
                        }
                    }
                }
            
                // On a second reflex roll, an approaching ball ahead is replaced by its predicted
                // position at the character's x.
                if (team.id * ballVelo.x < 0 && (ballPos.x - charPos.x) * team.id > 0 && Random.Range(0, 100) < reflex)
                {
                    PredictBall();
                }

                float chance;

                if ((ballPos.x - charPos.x) * team.id > 0)
                {
                    // The chance to advance grows with the gap: level 3 gives 3.2 per unit, so a
                    // ball 10 units ahead yields 32%. The id 0 branch adds 10, or 20 during ultra.
                    // The id 5 branch with a ball faster than 4 subtracts 1.5 per unit of distance
                    // from the screen edge on the -team.id side.
                    chance = (ballPos.x - charPos.x) * team.id * (0.8f + level * 0.8f);

                    if (chara.id == 0 || chara.radenUltra == 0)
                        chance += (chara.isUltra) ? 20 : 10;
                    else if (chara.id == 5 && ballVelo.magnitude > 4.0f)
                        chance -= (charPos.x - (-team.id * Constant.SCREENW/2)) * team.id * 1.5f;
                    
                    if (Random.Range(0, 100) < chance)
                    {
                        inputH = team.id;
                    }
                        
                }

                else if ((charPos.x - ballPos.x) * team.id > 0)
                {
                    // When the ball is behind, on the -team.id half and more than 6 units back,
                    // the chance is its distance from x 0 times 20. Otherwise it is the gap times
                    // 20, so a gap of 3 gives 60%.
                    if (-ballPos.x * team.id > 0 && (charPos.x - ballPos.x) * team.id > 6.0f)
                        chance = -ballPos.x * team.id * 20;
                    else
                        chance = (charPos.x - ballPos.x) * team.id * 20;


                    if (Random.Range(0, 100) < chance)
                    {
                        inputH = -team.id;
                    }
                }
                
                // If no horizontal move was chosen, an ultra-active id 6 enemy makes the bot step
                // forward when it is within 5 units of the -team.id screen edge.
                if (inputH == 0)
                {
                    if (enemy.id == 6 || enemy.radenUltra == 6)
                    {
                        if (enemy.isUltra && Mathf.Abs(charPos.x - (-team.id * Constant.SCREENW/2)) < 5)
                            inputH = team.id;
                    }
                }
                    

                if (charPos.y - ballPos.y > 0)
                {
                    // The vertical chance is the gap times (8 + level). At level 3, a gap of 5
                    // gives 55%.
                    chance = (charPos.y - ballPos.y) * (8 + level);

                    if (Random.Range(0, 100) < chance)
                    {
                        inputV = -1;
                    }
                }
                else if (ballPos.y - charPos.y > 0)
                {
                    chance = (ballPos.y - charPos.y) * (8 + level);

                    if (Random.Range(0, 100) < chance)
                    {
                        inputV = 1;
                    }
                }

                if (robinDoppelIsCloser)
                    inputV *= -1;

                setDirCounter = setDirDelay;
                return BtNode.SUCCESS;
            }
        }

        // Cooldown frames and failed rolls both reach this line. The counter can drop below zero,
        // so after a failed roll the next frame rolls again.
        setDirCounter -= Time.deltaTime;
        return BtNode.FAIL;
    }

    public int SetDir2()
    {
        //mimic action 1x setiap deteksi
        
        if (setDirCounter <= 0 && Random.Range(0, 100) < reflex)
        {
            
            inputH = 0;
            inputV = 0;

            // The role comes from the partner's x. If the partner is more than 2 units ahead in
            // the team direction, this bot defends; if more than 2 behind, it attacks. Within that
            // band the previous role is kept, and only the very first decision rolls it with
            // reflex - defense percent.
            if ((partnerPos.x - charPos.x) * team.id > 2.0f)
                role = DEFENDER;
            else if ((partnerPos.x - charPos.x) * team.id < -2.0f)
                role = ATTACKER;

            else if (role == NONE)
            {
                if (Random.Range(0,100) < (reflex - defense))
                    role = ATTACKER;
                else
                    role = DEFENDER;
            }

            if (role == ATTACKER) 
                AttackerMoveX();
            else if (role == DEFENDER) 
                DefenderMoveX();

            // Vertical tracking applies only while the ball is on the half matching the role: the
            // -team.id side for a defender, the team.id side for an attacker. The chance is 10 per
            // unit of vertical gap.
            if ((role == DEFENDER && ballPos.x * team.id <= 0) || (role == ATTACKER && ballPos.x * team.id >= 0))
            {
                float chance;

                if (charPos.y - ballPos.y > 0)
                {
                    chance = (charPos.y - ballPos.y) * 10;

                    if (Random.Range(0, 100) < chance)
                    {
                        inputV = -1;
                    }
                }
                else if (ballPos.y - charPos.y > 0)
                {
                    chance = (ballPos.y - charPos.y) * 10;

                    if (Random.Range(0, 100) < chance)
                    {
                        inputV = 1;
                    }
                }
            }

            setDirCounter = setDirDelay;
            return BtNode.SUCCESS;
        }

        setDirCounter -= Time.deltaTime;
        return BtNode.FAIL;
    }

    private void AttackerMoveX()
    {
        float chance;

        // With the ball on the team.id half, the attacker chases it forward with reflex - defense
        // percent. If it is past the ball, it falls back with 8 per unit of gap plus defense.
        if (ballPos.x * team.id >= 0)
        {
            if ((ballPos.x - charPos.x) * team.id > 0)
            {
                chance = reflex - defense;

                if (Random.Range(0, 100) < chance)
                {
                    inputH = team.id;
                }
            }
            else
            {
                chance = (charPos.x - ballPos.x) * team.id * 8 + defense;

                if (Random.Range(0, 100) < chance)
                {
                    inputH = -team.id;
                }
            }
        }
        else
        {
            // With the ball on the other half, the retreat chance drops 6 per unit the bot is
            // ahead of it, giving 20% at a 5-unit gap.
            chance = 50 + defense - (charPos.x - ballPos.x) * team.id * 6;

            if (Random.Range(0, 100) < chance)
            {
                inputH = -team.id;
            }
        }
    }

    private void DefenderMoveX()
    {
        float chance;

        if (ballPos.x * team.id <= 0)
        {
            if ((ballPos.x - charPos.x) * team.id > 0)
            {
                chance = reflex - defense;

                if (Random.Range(0, 100) < chance)
                {
                    inputH = team.id;
                }
            }
            else
            {
                chance = (charPos.x - ballPos.x) * team.id * 8 + defense;

                if (Random.Range(0, 100) < chance)
                {
                    inputH = -team.id;
                }
            }
        }
        else
        {
            // With the ball on the team.id half, the advance chance is 100 - defense minus 6 per
            // unit the ball is ahead, so 40% for a ball 10 units ahead. It always passes when the
            // ball is level or behind.
            chance = 100 - defense - (ballPos.x - charPos.x) * team.id * 6;

            if (Random.Range(0, 100) < chance)
            {
                inputH = team.id;
            }
        }
    }

    private void PredictBall()
    {
        float hitX, hitY;

        // The time to reach the character's x is clamped to 0–0.8 seconds. ballPos then keeps the
        // predicted point until the next Update.
        float t = Mathf.Clamp((charPos.x - ballPos.x) / ballVelo.x, 0.0f, 0.8f);
        hitX = ballPos.x + ballVelo.x * t;
        hitY = ballPos.y + ballVelo.y * t;
        
        ballPos = new Vector2(hitX, hitY);
    }

    public int Dash()
    {
        // Dashing requires a non-zero stick direction.
        if (inputH == 0 && inputV == 0)
            return BtNode.FAIL;

        // The chance grows with distance to the ball, 0.8 per unit at level 3, plus 10 when the
        // ball is behind. A ball 10 units away and behind gives 18%, and a reflex roll must also
        // pass.
        float chance = Vector2.Distance(charPos, ballPos) * (0.2f + level*0.2f);
        

        if ((charPos.x - ballPos.x) * team.id > 0) //ball at bk
        {
            chance += 10;
        }

        if (Random.Range(0, 100) < reflex && Random.Range(0, 100) < chance)
            dash = true;
        
        return dash ? BtNode.SUCCESS : BtNode.FAIL;
    }

    public int Ultra()
    {
        if ((chara.id == 7 || chara.radenUltra == 7) && chara.isUltra) //yayuk
        {
            // The id 7 ultra fires again only after moving more than 6 units vertically from its
            // last trigger point, while the ball is more than 2 units ahead.
            if (Mathf.Abs(chara.transform.position.y - yayukBookwallPos.y) > 6.0f && (ballPos.x - charPos.x) * team.id > 2)
            {
                ultra = true;
                yayukBookwallPos = chara.transform.position;
                return BtNode.SUCCESS;
            } 
        }

        else if ((chara.id == 9 || chara.radenUltra == 9) && chara.isUltra) //donna
        {
            // The id 9 ultra fires when off cooldown, within 75% of ultraParams[1] of the ball,
            // and while the ball is not moving in the team.id direction. Firing starts a 2-second
            // cooldown.
            if (donnaBlackholeDelay <= 0 && Vector2.Distance(charPos, ballPos) < GameData.instance.data.characters[9].ultraParams[1] * 0.75f)
            {
                if (team.id * game.ball.rb.velocity.x <= 0)
                {
                    donnaBlackholeDelay = 2;
                    ultra = true;

                    return BtNode.SUCCESS;
                }
            } 

            donnaBlackholeDelay -= Time.deltaTime;
            
            //cancel delay if enemy got hit
            if (donnaLastEnemyHp != enemyTeamHp)
            {
                donnaLastEnemyHp = enemyTeamHp;
                donnaBlackholeDelay = 0;
            }
            //cancel aim if close to enemy's goal
            else if ((charPos.x - ballPos.x) * team.id > 4)
            {
                donnaBlackholeDelay = 0;
            }
        }
        
        // A fresh ultra needs rage at exactly 50 and both a reflex roll and an ultraChance roll
        // (12% at level 3). It resets the id 9 cooldown and hp snapshot. The id 7 case still
        // refuses unless the ball is more than 2 units ahead, and the id 9 case refuses beyond the
        // full ultraParams[1] distance.
        if (chara.rage == 50 && Random.Range(0, 100) < reflex && Random.Range(0, 100) < ultraChance)
        {
            donnaBlackholeDelay = 0;
            donnaLastEnemyHp = enemyTeamHp;
            
            if (chara.id == 7 || chara.radenUltra == 7)
            {
                if ((ballPos.x - charPos.x) * team.id > 2)
                    yayukBookwallPos = chara.transform.position;
                else
                    return BtNode.FAIL;
            }
            else if (chara.id == 9 || chara.radenUltra == 9)
            {
                if (Vector2.Distance(charPos, ballPos) > GameData.instance.data.characters[9].ultraParams[1])
                    return BtNode.FAIL;
            }

            ultra = true;
            return BtNode.SUCCESS;
        }
        
        return BtNode.FAIL;
    }
}
