Better than 62% of players
