// Stand-in of the game portal's server, not the real one: users and their best scores are kept in memory,
// and each answer is worked out from the request. It answers whatever host a request names, so the game
// reaches it as its HTTP proxy. The current contest comes from the settings Contest:Id, Title and Description.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create(args);
Dictionary<String, User> users = new Dictionary<String, User>();

app.MapGet("/", () => "Game portal");

Post("signup", form =>
{
    if (users.Values.Any(user => user.email == form["email"]))
    {
        return new { error = "Email already signed up" };
    }
    User user = new User(Guid.NewGuid().ToString("N"), form["email"], form["password"]);
    users[user.id] = user;
    return new { _id = user.id, alias = user.alias };
});

Post("signin", form => users.Values.FirstOrDefault(user => user.email == form["email"] && user.password == form["psw"]) is User user
    ? new { _id = user.id, alias = user.alias }
    : new { error = "Invalid email or password" });

Post("find_user_by_id", form => users.TryGetValue(form["id"], out User user)
    ? new
    {
        _id = user.id,
        alias = user.alias,
        current_contest = new
        {
            _id = app.Configuration["Contest:Id"] ?? "",
            title = app.Configuration["Contest:Title"] ?? "",
            description = app.Configuration["Contest:Description"] ?? "",
            score = user.best.ToString()
        }
    }
    : new { error = "Unknown user" });

Post("submit", form =>
{
    if (!users.TryGetValue(form["user_id"], out User user))
    {
        return new { error = "Unknown user" };
    }
    user.best = Math.Max(user.best, Int32.Parse(form["score"]));
    return new { score = user.best };
});

app.Run();

void Post(String path, Func<IFormCollection, Object> answer)
{
    app.MapPost("/api/game_session/" + path, async (HttpRequest request) =>
    {
        IFormCollection form = await request.ReadFormAsync();
        lock (users)
        {
            return Results.Json(answer(form));
        }
    });
}

record User(String id, String email, String password)
{
    public String alias => email.Split('@')[0];
    public int best;
}
