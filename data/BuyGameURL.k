http://localhost/buy
