using ShipCard;
