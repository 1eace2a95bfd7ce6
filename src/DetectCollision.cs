/*
 * Handles a player body part's physics contacts: dash hits on bubble-tagged colliders, water
 * falls, and strong bubble impacts. The handling runs only for a player with authority. Water
 * contact costs a life and either respawns the player or, once lives drop below zero, eliminates
 * them. Eliminated players are kept in a list shared by every instance. When all players but one
 * are out, the podium is logged and the winner's UI is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectCollision : MonoBehaviour
{
    private Player player;
    private Rigidbody rb;
    /// <summary>
    /// Reusable buffer, so at most five contacts per collision are read.
    /// </summary>
    ContactPoint[] contactPoints = new ContactPoint[5];
    /// <summary>
    /// Static, so every instance shares one elimination order.
    /// </summary>
    static List<Player> eliminatedPlayers = new List<Player>(); 

    void Awake()
    {
        player = GetComponentInParent<Player>();
        rb = GetComponent<Rigidbody>();
    }

    void OnDestroy()
    {
        // A player leaves the podium list with its scene, so the next match starts from none.
        eliminatedPlayers.Remove(player);
    }

   

    void OnCollisionEnter(Collision collision)
    {
        // Only the instance with authority acts, so one collision is not handled twice.
        if (!player.HasAuthority) return;

        Player collidedPlayer = collision.collider.GetComponentInParent<Player>();

        // Contacts with non-players or with the player's own body are ignored.
        if (collidedPlayer == null || collidedPlayer == player) return;

        // The dasher's side acts first; the victim is ragdolled and pushed unless invulnerable.
        if (player.isDashing && collision.collider.CompareTag("bubble"))
        {
            StartCoroutine(player.SoundAndEffects(player.ACbubble, player.PSbubble));
            if (!collidedPlayer.IsInvulnerable)
            {
                collidedPlayer.MakeRagdoll();
                ApplyForceToOtherPlayer(collidedPlayer);
                Debug.Log($"{player.name} caused {collidedPlayer.name} to ragdoll with a dash!");
            }
            return;
        }
        else if(collidedPlayer.isDashing && collision.collider.CompareTag("bubble"))
        {
            if (!player.IsInvulnerable)
            {
                player.MakeRagdoll();
                Debug.Log($"{collidedPlayer.name} caused {player.name} to ragdoll with a dash!");
            }
            return;
        }
        
        

        // The water and bubble reactions below only apply while ragdolled.
        if (!player.IsActiveRagdoll) return;

        if (!collision.collider.CompareTag("bubble") && !collision.collider.CompareTag("water")) return;

        if (collision.collider.transform.root == player.transform) return;

        if (collision.collider.CompareTag("water"))
        {
            HandleWaterCollision();
        }
        else
        {
            HandleBubbleCollision(collision);
        }
    }

    private void HandleWaterCollision()
    {
        Debug.Log("Touching Water");
        StartCoroutine(player.SoundAndEffects(player.ACwater, player.PSwater));
        player.LoseLife();

        // Elimination happens when lives fall below zero. For example, with 0 lives, one more loss
        // leaves -1.
        if (player.Lives < 0)
        {
            // Guards against listing the same player twice when several parts touch water.
            if (!eliminatedPlayers.Contains(player))
            {
                eliminatedPlayers.Add(player);
                Debug.Log($"{player.name} has been eliminated!");
            }
            
            player.gameObject.SetActive(false); 
            CheckGameOver();
        }
        else
        {
            player.Respawn();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("water")) return;

        // A cooldown keeps several trigger entries close together from costing more than one life.
        if (player != null && player.CanProcessCollision())
        {
            Debug.Log("Collision detected by " + gameObject.name);
            player.StartCollisionCooldown();
            HandleWaterCollision();
        }
    }

    private void HandleBubbleCollision(Collision collision)
    {
        int numContacts = collision.GetContacts(contactPoints);
        
        for (int i = 0; i < numContacts; i++)
        {
            var contactPoint = contactPoints[i];
             
            // Dividing the contact impulse by the physics step gives a force. For example, an
            // impulse of 2 over a 0.02 step gives 100, which passes the 85 threshold.
            var fv = contactPoint.impulse/Time.fixedDeltaTime;
            if(fv.magnitude < 85f)continue;
            player.OnPlayerBodyPartHit();

            // An upward unit is added, scaled by 1.2, and capped at 135 before it is applied as an
            // impulse.
            var Horizontalforce = (fv + Vector3.up) *1.2f;
            Horizontalforce = Vector3.ClampMagnitude(Horizontalforce, 135f);
            Debug.DrawRay(rb.position,Horizontalforce * 40f, Color.red, 4f);
            rb.AddForce(Horizontalforce, ForceMode.Impulse);
        }
    }

    private void ApplyForceToOtherPlayer(Player otherPlayer)
    {
        Rigidbody otherRb = otherPlayer.GetComponent<Rigidbody>();
        if (otherRb != null)
        {
            // Pushes the other player straight away from this one with a fixed strength of 20.
            Vector3 forceDirection = (otherPlayer.transform.position - player.transform.position).normalized;
            otherRb.AddForce(forceDirection * 20f, ForceMode.Impulse);
        }
    }

    private void CheckGameOver()
{
    // The game ends when one fewer player than the total has been eliminated.
    if (eliminatedPlayers.Count == Player.TotalPlayers - 1)
    {
        Debug.Log("Game Over! Podium:");

        // 2nd place and onward (from last eliminated to first eliminated)
        for (int i = eliminatedPlayers.Count - 1; i >= 0; i--)
        {
            // Walks from the latest elimination back. With 3 eliminated, index 2 is shown as 2 and
            // index 0 as 4.
            Debug.Log($"{eliminatedPlayers.Count - i + 1}th: {eliminatedPlayers[i].name}");
        }

        // 1st place: last remaining player
        Player winner = FindRemainingPlayer();
        Debug.Log($"1st: {winner.name}");
        
        player.winneUI.transform.localScale = Vector3.one;

        // Each tag keeps one child from indices 1 to 4 visible: Shark 1, Axol 2, Shrimp 3, Goose
        // 4. The other three are hidden.
        if(winner.tag == "Shark") {
            player.winneUI.transform.GetChild(2).gameObject.SetActive(false);
            player.winneUI.transform.GetChild(3).gameObject.SetActive(false);
            player.winneUI.transform.GetChild(4).gameObject.SetActive(false);
        } else if (winner.tag == "Axol") {
            player.winneUI.transform.GetChild(1).gameObject.SetActive(false);
            player.winneUI.transform.GetChild(3).gameObject.SetActive(false);
            player.winneUI.transform.GetChild(4).gameObject.SetActive(false);
        } else if (winner.tag == "Shrimp") {
            player.winneUI.transform.GetChild(1).gameObject.SetActive(false);
            player.winneUI.transform.GetChild(2).gameObject.SetActive(false);
            player.winneUI.transform.GetChild(4).gameObject.SetActive(false);
        } else if (winner.tag == "Goose") {
            player.winneUI.transform.GetChild(1).gameObject.SetActive(false);
            player.winneUI.transform.GetChild(2).gameObject.SetActive(false);
            player.winneUI.transform.GetChild(3).gameObject.SetActive(false);
        }
        
    }
}

private Player FindRemainingPlayer()
{
    // Returns the first player found who is not eliminated and has lives left, or null if none.
    Player[] allPlayers = FindObjectsOfType<Player>();
    foreach (Player p in allPlayers)
    {
        if (!eliminatedPlayers.Contains(p) && p.Lives >= 0)
            return p;
    }
    return null;
}

   
}
